using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace FennoNia.Views
{
    /// <summary>
    /// SettingModeBatteryPinSettingWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingModeBatteryPinSettingWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingModeBatteryPinSettingWindow()
        {
            InitializeComponent();
        }

        // -------------------------------------------------------------------
        /// <summary>
        /// PasswordBoxイベント[PreviewTextInput]
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PasswordBoxPin_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // 入力可能な文字は0-9のみ
            var regex = new Regex("[^0-9]+");
            // The masked and visible boxes for both the current and new PIN route here, so all
            // four accept the same digits.
            // Any non-digit cancels the entire input, so "7x" is dropped whole, not trimmed to
            // "7".
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
