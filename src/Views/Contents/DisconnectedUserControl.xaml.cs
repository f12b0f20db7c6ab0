/*
 * Code-behind whose only work is loading this user control's layout from its XAML markup.
 */
using System.Windows.Controls;

namespace FennoNia.Views.Contents
{
    public partial class DisconnectedUserControl : UserControl
    {
        public DisconnectedUserControl()
        {
            InitializeComponent();
        }
    }
}
