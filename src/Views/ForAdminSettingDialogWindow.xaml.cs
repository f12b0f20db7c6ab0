using System.Windows;

namespace FennoNia.Views
{
    /// <summary>
    /// ForAdminSettingDialogWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ForAdminSettingDialogWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ForAdminSettingDialogWindow()
        {
            // Loads the XAML layout; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
