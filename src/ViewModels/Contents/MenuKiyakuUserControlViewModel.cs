/*
 * Loads the Kiyaku text into ContentsText when the view finishes loading. OnLoaded first checks
 * whether any network is available. If none is, it clears the text, shows an alert dialog and
 * stops. Otherwise it awaits UtilClass.GetaContentsData. If that throws, the same alert is shown
 * and the exception message is logged. Before each alert the main overlay is turned on, and
 * AlertCancelEvent turns it off again.
 */
using FennoNia.Util;
using FennoNia.Views;
using FennoNia.Views.Contents;
using FennoNia.Models;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Net.NetworkInformation;
using System.Windows;

namespace FennoNia.ViewModels.Contents;
public class MenuKiyakuUserControlViewModel : BindableBase
{
    private MenuKiyakuUserControl _ucXaml;
    private AlertDialogWindow _alertDialogXaml;
    private SingletonDataModel _singletonData => SingletonDataModel.Instance;
    public int DriverImageAreaWidth { get { return _driverImageAreaWidth; } }
    /// <summary>
    /// Public backing field of ContentsText. Writing through the property raises PropertyChanged,
    /// but writing this field directly does not.
    /// </summary>
    public string _contentsText;
    public string ContentsText
    {
        get => _contentsText;
        set => this.SetProperty(ref _contentsText, value);
    }
    public string _appVersion;
    public string AppVersion
    {
        get => _appVersion;
        set => this.SetProperty(ref _appVersion, value);
    }
    public DelegateCommand<object> LoadedCommand { get; }

    private App _app = System.Windows.Application.Current as App;
    /// <summary>
    /// Copied from DefineClass when the instance is created. DriverImageAreaWidth exposes it
    /// read-only and never raises a change notification.
    /// </summary>
    private int _driverImageAreaWidth = DefineClass.DriverImageAreaWidth;

    public MenuKiyakuUserControlViewModel()
    {
        LoadedCommand = new DelegateCommand<object>(OnLoaded);
    }

    /// <summary>
    /// 画面が初期表示されたタイミングで発生
    /// </summary>
    public async void OnLoaded(object x)
    {
        _ucXaml = (MenuKiyakuUserControl)x;

        // GetViewModelAndWindow fills this through ref with the dialog window that is shown
        // afterwards.
        Window? window = null;

        // Reset on every load, so a dialog reference from an earlier load does not remain after a
        // successful fetch.
        _alertDialogXaml = null;
        // GetIsNetworkAvailable only reports whether some network interface is up. If the content
        // source cannot be reached, the fetch below fails and the catch branch handles it.
        if (!NetworkInterface.GetIsNetworkAvailable())
        {
            //コンテンツを取得できなかったのでアラートを表示
            ContentsText = string.Empty;
            var alertVm = _app.GetViewModelAndWindow(new AlertDialogWindowViewModel(), ref window, "AlertDialogMain");
            _alertDialogXaml = (AlertDialogWindow)window;
            alertVm.TitleText = UtilClass.GetResourcesString("AlertDialog007Title");
            alertVm.ExplainText = UtilClass.GetResourcesString("AlertDialog007Explain");
            alertVm.CancelEvent += AlertCancelEvent;
            //画面の一番表に表示するウィンドウの背景半透明
            WindowClass.SetMainOverlayVisibility(true);
            //アラートダイアログを表示 
            _app.ShowDialogWindow(window);
            // Returning here skips the fetch, so while offline ContentsText stays empty.
            return;
        }
        try
        {
            // OnLoaded is async void, so the caller cannot observe exceptions; the catch below is
            // the only place fetch failures are handled.
            ContentsText = await UtilClass.GetaContentsData();
        }
        catch (Exception e)
        {
            //コンテンツを取得できなかったのでアラートを表示
            ContentsText = string.Empty;
            // Shows the same alert as the offline branch, but this branch goes on to log the
            // exception message.
            var alertVm = _app.GetViewModelAndWindow(new AlertDialogWindowViewModel(), ref window, "AlertDialogMain");
            _alertDialogXaml = (AlertDialogWindow)window;
            alertVm.TitleText = UtilClass.GetResourcesString("AlertDialog007Title");
            alertVm.ExplainText = UtilClass.GetResourcesString("AlertDialog007Explain");
            alertVm.CancelEvent += AlertCancelEvent;
            //画面の一番表に表示するウィンドウの背景半透明
            WindowClass.SetMainOverlayVisibility(true);
            //アラートダイアログを表示 
            _app.ShowDialogWindow(window);

            //エラーログの出力
            OutputLogsModel.ErrorLog(e.Message);
        }
    }
    /// <summary>
    /// アラートでキャンセルボタンが押された時の処理
    /// </summary>
    public void AlertCancelEvent(object sender)
    {
        //背景半透明ウィンドウを閉じる
        WindowClass.SetMainOverlayVisibility(false);
    }
}
