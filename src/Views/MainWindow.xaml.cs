/*
 * Code-behind for the main window, where a shared click handler opens the clicked element's own
 * context menu.
 */
using System.Windows;

namespace FennoNia.Views
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// メニューボタン・接続ボタンのクリックで、そのコンテキストメニューを開く
        /// </summary>
        private void OpenContextMenu_Click(object sender, RoutedEventArgs e)
        {
            // Requires the sender to be a FrameworkElement with a ContextMenu set.
            FrameworkElement button = (FrameworkElement)sender;
            // Placement is then relative to the clicked button.
            button.ContextMenu.PlacementTarget = button;
            button.ContextMenu.IsOpen = true;
        }
    }
}
