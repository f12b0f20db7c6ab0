/*
 * WPF user control code-behind whose only work is loading the controls declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FennoNia.Views.Contents
{
    /// <summary>
    /// KiyakuUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class KiyakuUserControl : UserControl
    {
        public KiyakuUserControl()
        {
            InitializeComponent(); 
        }
    }
}
