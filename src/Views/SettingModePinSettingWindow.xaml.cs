/*
 * Window code-behind that loads its XAML and filters typed PIN text so that only digits reach the
 * password box.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace FennoNia.Views
{
    public partial class SettingModePinSettingWindow : Window
    {
        public SettingModePinSettingWindow()
        {
            InitializeComponent();
        }

        private void PasswordBoxPin_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var nonDigits = new Regex("[^0-9]+");
            // Setting Handled stops the whole input when any character is outside 0-9, so "7"
            // passes but "7a" is dropped.
            e.Handled = nonDigits.IsMatch(e.Text);
        }
    }
}
