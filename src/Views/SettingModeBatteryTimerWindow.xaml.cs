using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace FennoNia.Views
{
    /// <summary>
    /// SettingModeBatteryTimerWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingModeBatteryTimerWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingModeBatteryTimerWindow()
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
            // Only the current-PIN boxes use this handler; TimeTextBox and DaysTextBox are not
            // filtered here.
            // Empty text finds no match and passes; any non-digit cancels the whole input.
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
