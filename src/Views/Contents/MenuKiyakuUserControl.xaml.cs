using System.Windows;
using System.Windows.Controls;
using FennoNia.Views.Contents;

namespace FennoNia.Views.Contents
{
    public partial class MenuKiyakuUserControl : UserControl
    {
        /// <summary>
        /// This constructor only loads the layout.
        /// </summary>
        public MenuKiyakuUserControl()
        {
            InitializeComponent();
        }
    }
}
