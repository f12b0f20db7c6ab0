/*
 * Code-behind that only loads this user control's XAML-defined content.
 */
using System.Windows.Controls;

namespace FennoNia.Views.Contents
{
    public partial class BlankUserControl : UserControl
    {
        public BlankUserControl()
        {
            InitializeComponent();
        }
    }
}
