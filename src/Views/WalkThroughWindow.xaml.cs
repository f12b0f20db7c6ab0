/*
 * Window code-behind that only loads its layout from XAML markup.
 */
using System.Windows;

namespace FennoNia.Views
{
    public partial class WalkThroughWindow : Window
    {
        public WalkThroughWindow()
        {
            InitializeComponent();
        }
    }
}
