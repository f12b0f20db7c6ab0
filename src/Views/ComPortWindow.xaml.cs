using System.Windows;

namespace FennoNia.Views
{
    /// <summary>
    /// ComPortWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ComPortWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ComPortWindow()
        {
            // Creates ComboboxComPort from XAML; it stays null until this call.
            InitializeComponent();
        }
    }
}
