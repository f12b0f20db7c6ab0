/*
 * Shows the terms-of-use text inside the walkthrough and lets the user go on to device connection
 * or back a page. OnLoaded receives the view, sets the heading and fetches the terms text, keeping
 * the use button disabled unless the fetch succeeds. If there is no network or the fetch throws,
 * it shows an alert dialog instead. The use command closes the walkthrough and opens the connect
 * dialog. The back command sends the walkthrough to its Tutorial3 page.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System.Net.NetworkInformation;
using System;
using System.Windows;
using System.IO.Ports;
using System.Windows.Threading;
using FennoNia.Views;
using FennoNia.Util;
using FennoNia.Views.Contents;
using FennoNia.Models;

namespace FennoNia.ViewModels.Contents
{
    public class KiyakuUserControlViewModel : BindableBase
    {

        /// <summary>
        /// 利用規約の見出し
        /// </summary>
        private string _TitleText = "";
        public string TitleText {
            get { return _TitleText; }
            set { this.SetProperty(ref this._TitleText, value); }
        }

        /// <summary>
        /// 利用規約の本文
        /// </summary>
        public string _contentsText;
        public string ContentsText {
            get { return _contentsText; }
            set { this.SetProperty(ref this._contentsText, value); }
        }
        public DelegateCommand<object> LoadedCommand { get; }
        public DelegateCommand<object> UseTheAppCommand { get; private set; }
        public DelegateCommand<object> BackCommand { get; private set; }

        /// <summary>
        /// Each access reads AppSaveDataModel.Instance, so any write through this property goes to
        /// that shared instance.
        /// </summary>
        private AppSaveDataModel _appSaveData { get => AppSaveDataModel.Instance; }
        /// <summary>
        /// The "as" cast leaves this null if the current application is not of type App.
        /// </summary>
        private App _app = System.Windows.Application.Current as App;

        /// <summary>
        /// UI格納用
        /// </summary>
        private KiyakuUserControl _ucXaml;
        /// <summary>
        /// These hold the last alert and connect windows opened. OnLoaded resets the alert field
        /// before opening a new dialog.
        /// </summary>
        private AlertDialogWindow _alertDialogXaml;
        private SearchConnectWindow _searchConnectXaml;
        public KiyakuUserControlViewModel(IRegionManager regionManager)
        {
            LoadedCommand = new DelegateCommand<object>(this.OnLoaded);
            UseTheAppCommand = new DelegateCommand<object>(this.ExecuteUseTheAppCommand);
            BackCommand = new DelegateCommand<object>(this.ExecuteBackCommand);


        }

        /// <summary>
        /// 画面起動時・表示時処理
        /// </summary>
        /// <param name="x">KiyakuUserControl</param>
        public async void OnLoaded(object x)
        {
            // The cast throws if the command parameter is not a KiyakuUserControl.
            // AlertCancelEvent also uses this field, so OnLoaded must run first.
            this._ucXaml = (KiyakuUserControl)x;

            //見出し表示用
            TitleText = UtilClass.GetResourcesString("MenuTitleRiyokiyaku");

            // The button starts disabled and is enabled only once the terms text has loaded.
            _ucXaml.UseTheAppButton.IsEnabled = false;

            //警告ダイアログの初期化
            Window dialogWindow = null;
            _alertDialogXaml = null;

            //ネットワーク接続チェック
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                //警告ダイアログを開く。
                ContentsText = string.Empty;
                // dialogWindow is passed by ref and cast to AlertDialogWindow after the call.
                AlertDialogWindowViewModel dialogVm = _app.GetViewModelAndWindow(new AlertDialogWindowViewModel(), ref dialogWindow, "AlertDialogMain");
                _alertDialogXaml = (AlertDialogWindow)dialogWindow;

                dialogVm.TitleText = UtilClass.GetResourcesString("AlertDialog007Title");
                dialogVm.ExplainText = UtilClass.GetResourcesString("AlertDialog007Explain");
                dialogVm.CancelEvent += AlertCancelEvent;

                //ダイアログを表示
                _app.ShowDialogWindow(dialogWindow);

                // Returning here skips the fetch, so the terms text stays empty and the use button
                // stays disabled.
                return;
            }

            // OnLoaded is async void, so this catch is the only place where a failure of the
            // awaited fetch is handled.
            try
            {

                //利用規約の取得
                ContentsText = await UtilClass.GetaContentsData();

                //←ないとボタンが押せない
                WindowClass.SetMainOverlayVisibility(true);
                _ucXaml.UseTheAppButton.IsEnabled = true;
            }
            catch (Exception exception)
            {
                //警告ダイアログを開く。
                dialogWindow = null;
                _alertDialogXaml = null;
                //次画面を開くと同時にViewModelの受け渡しも行う。
                AlertDialogWindowViewModel dialogVm = _app.GetViewModelAndWindow(new AlertDialogWindowViewModel(), ref dialogWindow, "AlertDialogMain");
                _alertDialogXaml = (AlertDialogWindow)dialogWindow;

                dialogVm.TitleText = UtilClass.GetResourcesString("AlertDialog007Title");
                dialogVm.ExplainText = UtilClass.GetResourcesString("AlertDialog007Explain");
                dialogVm.CancelEvent += AlertCancelEvent;

                //ダイアログを表示
                _app.ShowDialogWindow(dialogWindow);

                // Only the exception message is logged, after the alert has been shown.
                OutputLogsModel.ErrorLog(exception.Message);
            }
        }

        /// <summary>
        /// ネットワーク接続を促すアラート
        /// </summary>
        public void AlertCancelEvent(object sender)
        {
            // Cancelling the alert leaves the use button disabled, so the user cannot proceed
            // without the terms text.
            _ucXaml.UseTheAppButton.IsEnabled = false;
        }
        private void ExecuteUseTheAppCommand(object x)
        {


            // The flag is saved before the walkthrough window is closed and the connect dialog is
            // shown.
            _appSaveData.IsSkipRiyokiyakuProperty = true;

            //チュートリアルを閉じる
            WalkThroughWindow ww = WindowClass.GetWalkThroughView();
            ww.Close();

            //接続してくださいを開く。
            Window dialogWindow = null;
            //次画面を開くと同時にViewModelの受け渡しも行う。
            SearchConnectWindowViewModel dialogVm = _app.GetViewModelAndWindow(new SearchConnectWindowViewModel(), ref dialogWindow, "SearchConnectMain");
            _searchConnectXaml = (SearchConnectWindow)dialogWindow;

            dialogVm.ExplainText = UtilClass.GetResourcesString("SearchConnectExplain");
            //接続説明を閉じたらメイン画面のオーバーレイ非表示
            dialogVm.CloseEvent += new SearchConnectWindowViewModel.CloseEventHandler(WindowClass.GetMainViewModel().WalkThroughCloseEvent);

            //ダイアログを表示
            _app.ShowDialogWindow(dialogWindow);
        }

        /// <summary>
        /// 戻るボタン押下
        /// </summary>
        /// <param name="x"></param>
        private void ExecuteBackCommand(object x)
        {
            // A null command parameter makes the back button do nothing.
            if (x is null)
                return;

            WalkThroughWindowViewModel vm = WindowClass.GetWalkThroughViewModel();

            vm.IsBackForRiyoKiyaku = true;

            // Moves the walkthrough back to Tutorial3, with IsBackForRiyoKiyaku already set just
            // above.
            vm.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.Tutorial3;
        }
    }
}
