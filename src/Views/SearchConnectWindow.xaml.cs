using System.Windows;

namespace FennoNia.Views
{
    /// <summary>
    /// SearchConnectWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SearchConnectWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SearchConnectWindow()
        {
            // Loads the XAML layout; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
