/*
 * Dialog window whose masked PIN box rejects typed text containing any character outside 0-9
 * before that text reaches the box.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace FennoNia.Views
{
    /// <summary>
    /// MaskInputDialogWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MaskInputDialog : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MaskInputDialog()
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
            // Setting Handled cancels the whole input, so "5" passes while "5a" matches and is
            // dropped entirely rather than trimmed; empty text finds no match and passes.
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
