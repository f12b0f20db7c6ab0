using System.Windows;
using System.Windows.Controls;
using FennoNia.Controls;
using FennoNia.SerialDevice;
using FennoNia.Views.Dialogs;
using FennoNia.Views.Windows.Menu;
using FennoNia.Writelog;
using static FennoNia.MainWindowViewModel;
using static FennoNia.SerialDevice.BatteryCommunicationClass;

namespace FennoNia.Views.Contents
{
    /// <summary>
    /// KiyakuUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class KiyakuUserControl : UserControl
    {
        /// <summary>
        /// Loads the header, the Back and UseTheApp buttons and KiyakuPanel. No event handlers are
        /// attached here or in the layout.
        /// </summary>
        public KiyakuUserControl()
        {
            InitializeComponent(); 
        }
    }
}
