/*
 * Loads the window's XAML-defined content; the window has no behavior of its own.
 */
using System.Windows;

namespace FennoNia.Views
{
    /// <summary>
    /// LoadingWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class LoadingWindow : Window
    {
        public LoadingWindow()
        {
            InitializeComponent();
        }
    }
}
