using System.Windows;

namespace FennoNia.Views
{
    /// <summary>
    /// ConfirmationDialogWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ConfirmationDialogWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfirmationDialogWindow()
        {
            // Loads the XAML layout; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
