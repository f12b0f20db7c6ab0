/*
 * WPF user control code-behind with no fields or handlers; constructing it just loads its XAML
 * layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.IO.Ports;
using FennoNia.Util;
using FennoNia.Views.Contents;

namespace FennoNia.Views.Contents
{
    public partial class MenuTutorialUserControl : UserControl
    {
        public MenuTutorialUserControl()
        {
            // Creates the child controls declared in the XAML.
            InitializeComponent();
        }
    }
}
