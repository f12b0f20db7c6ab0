using System.Windows;

namespace FennoNia.Views
{
    /// <summary>
    /// ProgressbarDialogWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ProgressbarDialogWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProgressbarDialogWindow()
        {
            // Creates DialogCloseButton from XAML; it stays null until this call.
            InitializeComponent();
        }
    }
}
