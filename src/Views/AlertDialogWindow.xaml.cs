using System.Windows;

namespace FennoNia.Views
{
    /// <summary>
    /// AlertDialogWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class AlertDialogWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AlertDialogWindow()
        {
            // Builds the elements declared in XAML; must run before anything touches them.
            InitializeComponent();
        }
    }
}
