using System.Windows;
using System.Windows.Controls;
using FennoNia.Views.Contents;
using FennoNia.Util;

namespace FennoNia.Views.Contents
{
    public partial class MenuErrorListUserControl : UserControl
    {
        /// <summary>
        /// The layout is an empty Grid. This constructor only loads it.
        /// </summary>
        public MenuErrorListUserControl()
        {
            InitializeComponent();
        }
    }
}
