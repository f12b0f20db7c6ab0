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
            // Creates the menu, tab and content controls declared in XAML.
            InitializeComponent();
        }
    }
}
