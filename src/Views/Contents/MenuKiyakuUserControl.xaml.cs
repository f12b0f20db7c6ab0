using System.Windows;
using System.Windows.Controls;
using FennoNia.Views.Contents;

namespace FennoNia.Views.Contents
{
    public partial class MenuKiyakuUserControl : UserControl
    {
        /// <summary>
        /// The layout is an empty Grid. This constructor only loads it.
        /// </summary>
        public MenuKiyakuUserControl()
        {
            InitializeComponent();
        }
    }
}
