/*
 * Window code-behind whose only work is loading its layout from XAML.
 */
using System.Windows;

namespace FennoNia.Views
{
    public partial class TheftDeterrenceBatteryTimerWindow : Window
    {
        public TheftDeterrenceBatteryTimerWindow()
        {
            InitializeComponent();
        }
    }
}
