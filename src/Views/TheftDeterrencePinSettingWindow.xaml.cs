/*
 * Window code-behind that loads its XAML and lets only digit keystrokes through to the PIN
 * password box.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace FennoNia.Views
{
    public partial class TheftDeterrencePinSettingWindow : Window
    {
        public TheftDeterrencePinSettingWindow()
        {
            InitializeComponent();
        }

        private void PasswordBoxPin_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var nonDigits = new Regex("[^0-9]+");
            // The input is rejected whole if any character is not 0-9, e.g. "12" passes, "1-2"
            // does not.
            e.Handled = nonDigits.IsMatch(e.Text);
        }
    }
}
