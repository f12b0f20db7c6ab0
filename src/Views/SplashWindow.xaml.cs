/*
 * Window code-behind that only loads its XAML-defined layout.
 */
using System.Windows;

namespace FennoNia.Views
{
    public partial class SplashWindow : Window
    {
        public SplashWindow()
        {
            InitializeComponent();
        }
    }
}
