/*
 * Window code-behind that loads its XAML and blocks typed PIN text containing non-digits before
 * the password box receives it.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace FennoNia.Views
{
    public partial class TheftDeterrencePinInputWindow : Window
    {
        public TheftDeterrencePinInputWindow()
        {
            InitializeComponent();
        }

        private void PasswordBoxPin_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var nonDigits = new Regex("[^0-9]+");
            // A match on any non-digit marks the event handled, cancelling the entire input, e.g.
            // "3x".
            e.Handled = nonDigits.IsMatch(e.Text);
        }
    }
}
