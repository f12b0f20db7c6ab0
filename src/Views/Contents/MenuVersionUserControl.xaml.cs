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
        /// This constructor only loads the layout; the version text comes from the view model.
        /// </summary>
        public MenuVersionUserControl()
        {
            InitializeComponent();
        }
    }
}
