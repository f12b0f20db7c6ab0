using System.Windows;
using System.Windows.Controls;
using FennoNia.Views.Contents;
using FennoNia.Util;

namespace FennoNia.Views.Contents
{
    /// <summary>
    /// MenuVersionUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class MenuVersionUserControl : UserControl
    {
        /// <summary>
        /// The layout is an empty Grid. This constructor only loads it, and nothing here sets
        /// version text.
        /// </summary>
        public MenuVersionUserControl()
        {
            InitializeComponent();
        }
    }
}
