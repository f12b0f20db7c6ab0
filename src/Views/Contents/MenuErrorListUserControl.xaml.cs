using System.Windows;
using System.Windows.Controls;
using FennoNia.Views.Contents;
using FennoNia.Util;

namespace FennoNia.Views.Contents
{
    public partial class MenuErrorListUserControl : UserControl
    {
        /// <summary>
        /// This constructor only loads the layout.
        /// </summary>
        public MenuErrorListUserControl()
        {
            InitializeComponent();
        }
    }
}
