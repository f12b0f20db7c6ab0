/*
 * Backs the disconnected-state view: its reconnect command hands control to the main window's view
 * model, which is asked to connect again with the "Reconnect" argument.
 */
using FennoNia.Util;
using Prism.Commands;
using Prism.Mvvm;
using System.Windows;

namespace FennoNia.ViewModels.Contents
{
    public class DisconnectedUserControlViewModel : BindableBase
    {
        //再接続ボタン
        public DelegateCommand<object> ReconnectCommand { get; private set; }

        public DisconnectedUserControlViewModel()
        {
            ReconnectCommand = new DelegateCommand<object>(ExecuteReconnectCommand);
        }

        #region Execute
        private void ExecuteReconnectCommand(object x)
        {
            // A null parameter is ignored, so a reconnect only starts when the view passes one.
            if (x == null) return;

            MainWindowViewModel mainVm = WindowClass.GetMainViewModel();
            mainVm.ConnectFromUnconnected("Reconnect");
        }
        #endregion Execute
    }
}
