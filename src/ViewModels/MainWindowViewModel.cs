/*
 * Runs the main window of a Prism/WPF app that talks to a connected device over a serial port. It
 * authenticates the device, reads its op mode, machine type, PINs, timer, model and owner names
 * into the SingletonDataModel singleton, and then turns menus on and navigates MainContentRegion.
 * OnLoaded starts ConnectProcess, which hands off to GetInitDataAsync; that calls SetEnableMenu,
 * which goes through Navigate_SelectionChanged to NavigateChange and works on the window captured
 * in OnLoaded. Dialogs opened through App share OverlayVisibility, and their close events return
 * to handlers here. After an op-mode write or a reload, ReGetDataAsync repeats the reads.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using FennoNia.Views.Contents;
using FennoNia.Models;
using FennoNia.Util;
using System.Text;
using static FennoNia.Models.SingletonDataModel;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace FennoNia.ViewModels
{
    /// <summary>
    /// Main画面のバインディングモデルクラスです。
    /// </summary>
    public class MainWindowViewModel : BindableBase
	{
        #region フィールド

        /// <summary>
        /// アプリケーションクラスのオブジェクト
        /// </summary>
        private App _app = Application.Current as App;

        /// <summary>
        /// リージョンマネージャクラスのオブジェクト
        /// </summary>
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// Main画面のオブジェクト
        /// </summary>
        private Views.MainWindow _windowXaml;

        /// <summary>
        /// アラートダイアログのオブジェクト
        /// </summary>
        private Views.AlertDialogWindow _alertDialogXaml;

        /// <summary>
        /// 確認ダイアログのオブジェクト
        /// </summary>
        private Views.ConfirmationDialogWindow _confirmationDialogXaml;

        /// <summary>
        /// 進捗ダイアログのオブジェクト
        /// </summary>
        private Views.ProgressbarDialogWindow _progressbarDialogXaml;

        /// <summary>
        /// ロードのオブジェクト
        /// </summary>
        private Views.LoadingWindow _loadingXaml;

        /// <summary>
        /// 表示されているメニュー
        /// </summary>
        private string _currentMenu = string.Empty;

        /// <summary>
        /// 現在選択中のメニュー
        /// </summary>
        private string _selectMenuParameter = string.Empty;

        /// <summary>
        /// ウィンドウ状態のフィールド
        /// </summary>
        private WindowState _windowState;

        /// <summary>
        /// PIN領域がすべて０xFFフラグ
        /// </summary>
        private bool _isPinAreaOfToolBAllF = false;

        /// <summary>
        /// メモ（コントローラB PIN領域以外）
        /// </summary>
        private string _memoToolB = string.Empty;

        /// <summary>
        /// モデル
        /// </summary>
        private SerialPortModel _serialPortModel { get { return SerialPortModel.Instance; } }

        /// <summary>
        /// サービス
        /// </summary>
        private Services.SerialPortService _serialPortService { get { return SerialPortModel.Instance.Service; } }

        /// <summary>
        /// 接続時のポート名
        /// </summary>
        private string _connectingPortName = string.Empty;

        /// <summary>
        /// モデル
        /// </summary>
        private AppSaveDataModel _appSaveData { get { return AppSaveDataModel.Instance; } }

        /// <summary>
        /// モデル
        /// </summary>
        private SingletonDataModel _singletonData { get { return SingletonDataModel.Instance; } }

        /// <summary>
        /// ポート設定から特定のポート番号を接続する処理フラグ
        /// </summary>
        private bool _isSpecifyingPortNumber = false;

        #endregion

        #region プロパティ

        /// <summary>
        /// タイトルのプロパティ
        /// </summary>
        private string _title = "";
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // Prism's SetProperty stores the value and raises PropertyChanged only when it
                // differs from the current title.
                SetProperty(ref _title, value);
            }
        }

        /// <summary>
        /// ヘッダー表示のプロパティ
        /// </summary>
        private string _HeaderTitle = "";
        public string HeaderTitle
        {
            get
            {
                return _HeaderTitle;
            }
            set
            {
                SetProperty(ref _HeaderTitle, value);
            }
        }

        /// <summary>
        /// オーバーレイ可視性のプロパティ
        /// </summary>
        private Visibility _overlayVisibility = Visibility.Hidden;
        /// <summary>
        /// Dim layer shared by every dialog opened from this class. It is raised before a dialog is
        /// shown and cleared by the dialog's close handlers. InterruptAndCloseLoadingDialog leaves
        /// it up while ErrorCode holds a value.
        /// </summary>
        public Visibility OverlayVisibility
        {
            get
            {
                return _overlayVisibility;
            }
            set
            {
                SetProperty(ref _overlayVisibility, value);
            }
        }

        /// <summary>
        /// 再読み込みボタン制御用のプロパティ
        /// </summary>
        private bool _isReloadButtonEnabled = true;
        public bool IsReloadButtonEnabled
        {
            get
            {
                return _isReloadButtonEnabled;
            }
            set
            {
                SetProperty(ref _isReloadButtonEnabled, value);
            }
        }

        /// <summary>
        /// ウィンドウ状態のプロパティ
        /// </summary>
        public WindowState WindowState
        {
            get
            {
                return _windowState;
            }
            set
            {
                // The field is set and the change is raised by hand instead of through
                // SetProperty. The two follow-up calls therefore run even when the same state is
                // assigned again.
                _windowState = value;
                RaisePropertyChanged("WindowState");

                //ウィンドウサイズによってロゴを切り替えます
                OnSizeChanged();
                // Both calls read _windowXaml, which OnLoaded assigns, so this setter must not run
                // before the window has loaded. OnChangeWindowStatus switches on the window's own
                // WindowState, not on this field.
                OnChangeWindowStatus();
            }
        }

        /// <summary>
        /// コンテキストメニュー接続プロパティ
        /// </summary>
        private string _ContextConnectMenuHeaderTitle = "";
        public string ContextConnectMenuHeaderTitle
        {
            get
            {
                return _ContextConnectMenuHeaderTitle;
            }
            set
            {
                // Header text of the connection context menu. GetInitDataAsync and ReGetDataAsync
                // fill it from UtilClass.SetConnectStatus, and every disconnect path sets it to
                // empty.
                SetProperty(ref _ContextConnectMenuHeaderTitle, value);
            }
        }

        /// <summary>
        /// ロゴ画像のプロパティ
        /// </summary>
        private string _ImageSource = "";
        public string ImageSource
        {
            get
            {
                return _ImageSource;
            }
            set
            {
                // Logo path. It is set from the connected machine type and tool model after a
                // successful read and cleared by AlertCancelEvent.
                SetProperty(ref _ImageSource, value);
            }

        }

        /// <summary>
        /// ロゴ可視性のプロパティ
        /// </summary>
        private Visibility _imageVisibility = Visibility.Visible;
        public Visibility ImageVisibility
        {
            get
            {
                return _imageVisibility;
            }
            set
            {
                // Driven by OnSizeChanged: hidden at 930 units of width or less, visible above
                // that.
                SetProperty(ref _imageVisibility, value);
            }

        }

        /// <summary>
        /// エラーコードプロパティ
        /// </summary>
        private string _errorCode = string.Empty;
        public string ErrorCode
        {
            get
            {
                return _errorCode;
            }
            set
            {
                // Code used to build the resource keys of the error dialog in ShowErrorDialog.
                // While it is non-empty, connection failures skip the generic alert and
                // InterruptAndCloseLoadingDialog keeps the overlay. Several handlers clear the
                // backing field _errorCode directly, which raises no change notification.
                SetProperty(ref _errorCode, value);
            }

        }
        #endregion

        #region コマンド

        /// <summary>
        /// XAMLの読込完了時の実行コマンド
        /// </summary>
        public DelegateCommand<object> LoadedCommand { get; }

        /// <summary>
        /// ウィンドウサイズ変更時の実行コマンド
        /// </summary>
        public DelegateCommand SizeChangedCommand { get; }

        /// <summary>
        /// Navigateを実行するコマンド
        /// </summary>
        public DelegateCommand<string> NavigateCommand { get; private set; }

        /// <summary>
        /// 最小化を実行するコマンド
        /// </summary>
        public DelegateCommand<object> MinimizeCommand { get; private set; }

        /// <summary>
        /// 最大化を実行するコマンド
        /// </summary>
        public DelegateCommand<object> MaximizeCommand { get; private set; }

        /// <summary>
        /// 表示を元に戻すを実行するコマンド
        /// </summary>
        public DelegateCommand<object> RestoreCommand { get; private set; }

        /// <summary>
        /// 終了を実行するコマンド
        /// </summary>
        public DelegateCommand<object> CloseCommand { get; private set; }

        /// <summary>
        /// コンテキストメニュー機器接続メニューを実行するコマンド
        /// </summary>
        public DelegateCommand<string> ContextConnectMenuItemCommand { get; private set; }

        /// <summary>
        /// コンテキストメニューを実行するコマンド
        /// </summary>
        public DelegateCommand<string> ContextMenuItemCommand { get; private set; }

        /// <summary>
        /// 工具情報を表示するコマンド
        /// </summary>
        public DelegateCommand<Object> ShowToolInfoCommand { get; }

        /// <summary>
        /// パック情報を表示するコマンド
        /// </summary>
        public DelegateCommand<Object> ShowBatteryInfoCommand { get; }

        /// <summary>
        /// 再読み込みするコマンド
        /// </summary>
        public DelegateCommand<Object> ReloadHistoryCommand { get; }

        /// <summary>
        /// アプリケーションモード情報を表示するコマンド
        /// </summary>
        public DelegateCommand<Object> ShowAppModeInfoCommand { get; }

        /// <summary>
        /// シングルモード情報を表示するコマンド
        /// </summary>
        public DelegateCommand<Object> ShowSingleModeInfoCommand { get; }

        /// <summary>
        /// 利用状況情報・記録情報出力 CSVファイル出力するコマンド
        /// </summary>
        public DelegateCommand ExportCSVCommand { get; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Main画面のモデルを初期化します。
        /// </summary>
        /// <param name="regionManager">リージョンマネージャクラスのオブジェクト</param>
        public MainWindowViewModel(IRegionManager regionManager)
        {
            // タイトル
            Title = UtilClass.GetResourcesString("MenuRiyoKiyakuAppLabel");

            // The region manager injected by Prism is kept for every later navigation.
            // TheftDeterrenceUserControl is only the region's first view, because OnLoaded
            // immediately requests BlankUserControl.
            _regionManager = regionManager;
            //初期コンテンツ
            _regionManager.RegisterViewWithRegion(
                "MainContentRegion", typeof(Views.Contents.TheftDeterrenceUserControl));

            // イベントの紐づけ
            LoadedCommand = new DelegateCommand<object>(OnLoaded);
            // Each command forwards to a method below. The minimize, maximize, restore and close
            // handlers do nothing for a null parameter, so the view must pass the window as
            // CommandParameter.
            SizeChangedCommand = new DelegateCommand(OnSizeChanged);
            NavigateCommand = new DelegateCommand<string>(Navigate_SelectionChanged);
            MinimizeCommand = new DelegateCommand<object>(ExecuteMinimizeCommand);
            MaximizeCommand = new DelegateCommand<object>(ExecuteMaximizeCommand);
            RestoreCommand = new DelegateCommand<object>(ExecuteRestoreCommand);
            CloseCommand = new DelegateCommand<object>(ExecuteCloseCommand);
            // The connect context menu takes the strings "PortSetting", "Disconnect" and
            // "Reconnect". Any other string is ignored by the switch in
            // ContextConnectMenuItem_SelectionChanged.
            ContextConnectMenuItemCommand = new DelegateCommand<string>(ContextConnectMenuItem_SelectionChanged);
            // The plain context menu filters out empty strings and then takes the same navigation
            // path as NavigateCommand.
            ContextMenuItemCommand = new DelegateCommand<string>(ContextMenuItem_SelectionChanged);
            ShowToolInfoCommand = new DelegateCommand<object>(ShowToolInfo);
            ShowBatteryInfoCommand = new DelegateCommand<object>(ShowBatteryInfo);
            // Reload sets WindowClass.IsReloadingInProgress before rebuilding the menus.
            // ReGetDataAsync reads that flag to decide whether to reset cached device data while
            // keeping authentication and op mode.
            ReloadHistoryCommand = new DelegateCommand<object>(ExecuteReloadHistoryCommand);
            ShowAppModeInfoCommand = new DelegateCommand<object>(ShowAppModeInfo);
            ShowSingleModeInfoCommand = new DelegateCommand<object>(ShowSingleModeInfo);
            // The export button is made visible only for the History view in NavigateChange, and
            // ExportCSV builds text only when History is the shown content.
            ExportCSVCommand = new DelegateCommand(ExportCSV);

            //接続状態を初期化
            ContextConnectMenuHeaderTitle = string.Empty;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// XAMLの読込完了時の実行メソッドです。
        /// </summary>
        /// <param name="x">MainWindowオブジェクト</param>
        public void OnLoaded(object x)
        {
            // レジストリチェック
            GetRegistry();

            // The Loaded parameter must be the MainWindow itself; the cast throws for anything
            // else. Every later UI method relies on this reference.
            _windowXaml = (Views.MainWindow)x;
            Window Window = null;

            // Blank content is shown until a device is connected. The real view comes from
            // SetEnableMenu once the device reads succeed.
            _regionManager.RequestNavigate("MainContentRegion", "BlankUserControl");
            // ContentsBodyArea is made visible here. ShowToolInfo, ShowAppModeInfo and ExportCSV
            // inspect its Content to find the view that is shown.
            _windowXaml.ContentsBodyArea.Visibility = Visibility.Visible;

            // 日本語の場合スタイルを切り替えます
            if (_appSaveData.LanguageProperty.Equals("Japanese"))
            {
                // "Japanese" selects one style set for the five menu toggle buttons. Any other
                // language value gets the English variants, so a language added later falls back
                // to those.
                _windowXaml.MenuTheftDeterrenceToggleButton.Style = _windowXaml.FindResource("TheftDeterrenceToggleButtonStyle") as Style;
                _windowXaml.MenuHistoryeToggleButton.Style = _windowXaml.FindResource("HistoryToggleButtonStyle") as Style;
                _windowXaml.MenuMemoToggleButton.Style = _windowXaml.FindResource("MemoToggleButtonStyle") as Style;
                _windowXaml.MenuSettingModeToggleButton.Style = _windowXaml.FindResource("SettingModeToggleButtonStyle") as Style;
                _windowXaml.MenuMenuToggleButton.Style = _windowXaml.FindResource("MenuToggleButtonStyle") as Style;
            }
            else
            {
                _windowXaml.MenuTheftDeterrenceToggleButton.Style = _windowXaml.FindResource("TheftDeterrenceToggleButtonEnglishStyle") as Style;
                _windowXaml.MenuHistoryeToggleButton.Style = _windowXaml.FindResource("HistoryToggleButtonEnglishStyle") as Style;
                _windowXaml.MenuMemoToggleButton.Style = _windowXaml.FindResource("MemoToggleButtonEnglishStyle") as Style;
                _windowXaml.MenuSettingModeToggleButton.Style = _windowXaml.FindResource("SettingModeToggleButtonEnglishStyle") as Style;
                _windowXaml.MenuMenuToggleButton.Style = _windowXaml.FindResource("MenuToggleButtonEnglishStyle") as Style;
            }
            // The tutorial and terms screens are marked as skipped on each load, whatever was
            // saved before.
            _appSaveData.IsSkipTutorialProperty = true;
            _appSaveData.IsSkipRiyokiyakuProperty = true;
            // Only one path runs. Either the connection explanation dialog opens, or the device
            // connection starts at once. WalkThroughCloseEvent, the dialog's close handler, only
            // hides the overlay and starts no connection.
            if (_appSaveData.IsSkipConnectionExplainProperty == false)
            {
                // 接続について説明
                Window = null;
                // GetViewModelAndWindow fills Window through ref with the dialog bound to the
                // given view model, and returns that view model so its text and events can be set.
                var vlm = _app.GetViewModelAndWindow<SearchConnectWindowViewModel>(new SearchConnectWindowViewModel(), ref Window, "SearchConnectMain");
                vlm.ExplainText = UtilClass.GetResourcesString("SearchConnectExplain");
                vlm.CloseEvent += new SearchConnectWindowViewModel.CloseEventHandler(WalkThroughCloseEvent);

                // The overlay is raised before the dialog opens, so the main window stays dimmed
                // while the dialog is open.
                OverlayVisibility = Visibility.Visible;
                _app.ShowDialogWindow(Window);
            }
            else
            {
                // 機器接続
                ConnectProcess();
            }
        }

        /// <summary>
        /// ウィンドウサイズ変更時の実行メソッドです。
        /// </summary>
        public void OnSizeChanged()
        {
            //ウィンドウサイズによってロゴを切り替えます
            if (_windowXaml.ActualWidth <= 930)
            {
                // ロゴ表示しない                
                ImageVisibility = Visibility.Hidden;
            }
            else
            {
                //それ以外
                ImageVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 機器接続時の実行メソッドです。
        /// </summary>
        public void ConnectProcess()
        {
            // アドレス順でポートを並び変える               
            _appSaveData.ComPortProperty = WindowClass.GetPort(_appSaveData.ComPortProperty);

            // 起動時
            try
            {
                // 機器接続プロセス開始　↓↓↓↓↓
                SerialPortModel.Instance.InitSerial();

                // InitSerial fills PortNameListProperty. With no ports the method ends here, with
                // no loading window and no alert.
                if (_singletonData.PortNameListProperty.Length == 0)
                {
                    return;
                }

                // 入力データ初期化プロセス
                _ = GetInitDataAsync();
            }
            catch
            {
                // GetInitDataAsync is an async Task whose result is discarded, so exceptions
                // thrown inside it stay on that task. This catch covers GetPort and InitSerial. It
                // shows the generic connection alert only when ErrorCode is still empty.
                if (_errorCode.Equals(string.Empty))
                {
                    //エラーコード指定なしの場合
                    ShowErrorConnect();
                }
            }
        }

        // 設定画面にある、内部のイベントを取得
        // 接続画面から『×』押される
        public void WalkThroughCloseEvent(object sender)
        {
            // Closing the connection explanation only removes the overlay; it does not open a
            // port.
            OverlayVisibility = Visibility.Hidden;
        }

        // 設定画面にある、内部のイベントを取得
        // 接続画面から『×』押される
        public void ComPortCancelEvent(object sender)
        {
            // Cancelling the port settings keeps whatever connection exists and only removes the
            // overlay.
            OverlayVisibility = Visibility.Hidden;
        }

        // 設定画面の『OK』押した時に検知
        public void ComPortSaveEvent(object sender)
        {
            // This flag is set before connecting so that GetInitDataAsync tries only the chosen
            // port instead of scanning all ports. It is cleared only after a successful
            // authentication, so it stays set when this path ends without one.
            _isSpecifyingPortNumber = true;
            OutputLogsModel.DebugLog("現在のポート：" + _connectingPortName + ", 接続先ポート：" + _appSaveData.ComPortProperty);
            // Example: the device is connected on COM3 and the user saves COM3 again, so nothing
            // is reopened. If the user picks COM5, or saves while the port is closed, cached data
            // is reset, the port is closed and the header is cleared before ConnectProcess runs.
            if (_serialPortService.IsOpen() && _appSaveData.ComPortProperty.Equals(_connectingPortName))
            {
                OverlayVisibility = Visibility.Hidden;
            }
            else
            {
                _singletonData.InitializePropertyData();
                _serialPortService.Close();
                ContextConnectMenuHeaderTitle = string.Empty;

                // 機器接続
                ConnectProcess();
            }
        }

        /// <summary>
        /// コンテキストメニュー機器接続エラーから変更するのメソッドです。
        /// </summary>
        /// <param name="parameter">メニューのパラメーター</param>
        public void ConnectFromUnconnected(string parameter)
        {
            // Public entry point taking the same parameter strings as the context menu, so a
            // caller outside this class can start "PortSetting" or "Reconnect".
            ContextConnectMenuItem_SelectionChanged(parameter);
        }

        /// <summary>
        /// コンテキストメニュー機器接続メニューの選択変更時の実行メソッドです。
        /// </summary>
        /// <param name="parameter">メニューのパラメーター</param>
        private void ContextConnectMenuItem_SelectionChanged(string parameter)
        {
            // Only the empty string is filtered out here. A null parameter passes and reaches the
            // default case, which does nothing.
            if (parameter == string.Empty)
            {
                return;
            }

            OutputLogsModel.DebugLog(parameter);

            Window Window = null;
            switch (parameter)
            {
                case "PortSetting":
                    // ポート設定
                    {
                        Window = null;
                        // Both events of the port dialog return here. ComPortSaveEvent may
                        // reconnect; ComPortCancelEvent only hides the overlay.
                        var vlm = _app.GetViewModelAndWindow<ComPortWindowViewModel>(new ComPortWindowViewModel(), ref Window, "ComPortMain");
                        vlm.CancelEvent += new ComPortWindowViewModel.CancelEventHandler(ComPortCancelEvent);
                        vlm.SaveEvent += new ComPortWindowViewModel.SaveEventHandler(ComPortSaveEvent);

                        OverlayVisibility = Visibility.Visible;
                        _app.ShowDialogWindow(Window);
                    }
                    break;

                case "Disconnect":
                    // 機器切断
                    {
                        // Data is reset and the port closed before the alert appears. When the
                        // alert closes, AlertCancelEvent repeats the reset and switches the UI to
                        // the disconnected view.
                        _singletonData.InitializePropertyData();
                        _serialPortService.Close();
                        ContextConnectMenuHeaderTitle = string.Empty;
                        Window = null;
                        var vlm = _app.GetViewModelAndWindow<AlertDialogWindowViewModel>(new AlertDialogWindowViewModel(), ref Window, "AlertDialogMain");
                        _alertDialogXaml = (Views.AlertDialogWindow)Window;
                        vlm.TitleText = UtilClass.GetResourcesString("AlertDialog003Title");
                        vlm.ExplainText = UtilClass.GetResourcesString("AlertDialog003Explain");
                        vlm.CancelEvent += new AlertDialogWindowViewModel.CancelEventHandler(AlertCancelEvent);

                        OverlayVisibility = Visibility.Visible;
                        _app.ShowDialogWindow(Window);
                    }
                    break;

                case "Reconnect":
                    // 機器再接続
                    try
                    {
                        // The port is closed first, so GetInitDataAsync opens it anew during
                        // ConnectProcess.
                        _serialPortService.Close();
                        ConnectProcess();
                    }
                    catch
                    {
                        // As in ConnectProcess, the generic alert appears only when no ErrorCode
                        // is pending.
                        if (_errorCode.Equals(string.Empty))
                        {
                            //エラーコード指定なしの場合
                            ShowErrorConnect();
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// コンテキストメニューの選択変更時の実行メソッドです。
        /// </summary>
        /// <param name="parameter">メニューのパラメーター</param>
        private void ContextMenuItem_SelectionChanged(string parameter)
        {
            // Empty parameters are ignored. Any other value goes through the same path as the
            // side-menu toggle buttons.
            if (parameter == string.Empty)
            {
                return;
            }

            Navigate_SelectionChanged(parameter);
        }

        /// <summary>
        /// MainContentRegion領域の指定通りコンテンツビューに変更する
        /// </summary>
        /// <param name="navi">該当ビュー</param>
        private void Navigate_SelectionChanged(string navi)
        {
            // The main overlay blocks input during the switch. Each branch below clears it, except
            // the single-mode early return, which leaves it set while the confirmation dialog is
            // pending.
            WindowClass.SetMainOverlayVisibility(true);

            // ナビゲート先情報格納
            _selectMenuParameter = navi;

            // The mode is sampled before CheckSingleModeMenu. Even if the dialog's OK starts
            // switching to Interlocking, this call still skips navigation.
            // DialogOkEvent_NavigateChange navigates once the write and re-read have succeeded.
            bool isSingleMode = false;
            // 利用禁止メッセージ除外対象かどうか
            if (_singletonData.OpModeTypeProperty.Equals(OpModeType.SingleNoParameters)
                || _singletonData.OpModeTypeProperty.Equals(OpModeType.SingleParameters))
            {
                isSingleMode = true;
            }

            // シングルモードの場合は確認ダイアログを表示する
            CheckSingleModeMenu(_selectMenuParameter);

            // Re-selecting the menu already shown keeps its content, and only the matching toggle
            // is unchecked. Example: History is shown and History is clicked again, so
            // MenuHistoryeToggleButton.IsChecked becomes false and no navigation happens.
            // SettingModel and the Menu entries have no case in this switch.
            if (_selectMenuParameter == _currentMenu)//選択しているメニューの場合
            {
                WindowClass.SetMainOverlayVisibility(false);

                // 一つ前に表示している画面とナビゲート先画面が同一参照の場合
                //ボタンを元に戻す
                switch (navi)
                {
                    case "TheftDeterrence":
                        _windowXaml.MenuTheftDeterrenceToggleButton.IsChecked = false;
                        break;

                    case "History":
                        _windowXaml.MenuHistoryeToggleButton.IsChecked = false;
                        break;

                    case "Memo":
                        _windowXaml.MenuMemoToggleButton.IsChecked = false;
                        break;
                }
            }
            else
            {
                // シングルモードで確認ダイアログを表示した場合は遷移しない
                if ((navi.Equals("TheftDeterrence") || navi.Equals("History") || navi.Equals("Memo")) && isSingleMode)
                {
                    // Returns with the main overlay still set and _currentMenu unchanged.
                    // SingleModeMenuCheckCancelEvent can then restore the earlier menu from that
                    // field.
                    return;
                }

                //画面を修正する
                NavigateChange(_selectMenuParameter);
                // The overlay is cleared only after NavigateChange has requested the new view.
                WindowClass.SetMainOverlayVisibility(false);
            }
        }

        /// <summary>
        /// MainContentRegion領域の指定通りコンテンツビューに変更する
        /// </summary>
        /// <param name="navi">該当ビュー</param>
        private void NavigateChange(string navi)
        {
            // view stays empty for "Menu" and for names the switch does not know, so no content
            // view is requested for those.
            string view = string.Empty;
            // 現在表示されている画面の情報を格納する
            if (string.Empty != navi)
            {
                // Any non-empty name becomes _currentMenu, even one with no case below.
                // Navigate_SelectionChanged compares against this value to detect re-selection.
                _currentMenu = navi;
            }

            #region トグルボタンON->OFF

            //トグルボタンを初期化（チェックを入れず解除する）
            _windowXaml.MenuTheftDeterrenceToggleButton.IsChecked = false;
            // All five toggles are cleared first, so at most one is checked after the switch. The
            // Menu-group cases (Kiyaku, Tutorial, ErrorList, Version) all check
            // MenuMenuToggleButton.
            _windowXaml.MenuHistoryeToggleButton.IsChecked = false;
            _windowXaml.MenuMemoToggleButton.IsChecked = false;
            _windowXaml.MenuSettingModeToggleButton.IsChecked = false;
            _windowXaml.MenuMenuToggleButton.IsChecked = false;

            //パネルを初期化（すべて表示しない）
            _windowXaml.SettingModeTabButtonPanel.Visibility = Visibility.Hidden;
            // Tab panels, reload and export are hidden here, and each case shows only the ones its
            // view uses.
            _windowXaml.HistoryTabButtonPanel.Visibility = Visibility.Hidden;
            _windowXaml.ReloadButton.Visibility = Visibility.Hidden;
            _windowXaml.ExportButton.Visibility = Visibility.Hidden;

            #endregion

            // "Menu" only checks the menu toggle and keeps the current content. Every other name,
            // unknown ones included, first replaces the region with the blank view.
            if (navi != "Menu")
            {
                _regionManager.RequestNavigate("MainContentRegion", "BlankUserControl");
            }

            #region トグルボタンOFF->ON

            //コンテンツ変更時の実施内容
            switch (navi)
            {
                case "TheftDeterrence":
                    // 盗難防止機能
                    _windowXaml.MenuTheftDeterrenceToggleButton.IsChecked = true;
                    // Theft deterrence shows the reload button but no tabs and no export.
                    view = "TheftDeterrenceUserControl";
                    HeaderTitle = UtilClass.GetResourcesString("MenuTitleTheftDeterrence");
                    _windowXaml.ReloadButton.Visibility = Visibility.Visible;
                    break;

                case "History":
                    // 履歴
                    _windowXaml.MenuHistoryeToggleButton.IsChecked = true;
                    // History is the only view with the tool/battery tab buttons, reload and CSV
                    // export. ExportCSV reads the tab state that ShowToolInfo and ShowBatteryInfo
                    // set.
                    view = "HistoryUserControl";
                    HeaderTitle = UtilClass.GetResourcesString("MenuTitleHistory");
                    _windowXaml.HistoryTabButtonPanel.Visibility = Visibility.Visible;
                    _windowXaml.ReloadButton.Visibility = Visibility.Visible;
                    _windowXaml.ExportButton.Visibility = Visibility.Visible;
                    break;

                case "Memo":
                    // メモ
                    _windowXaml.MenuMemoToggleButton.IsChecked = true;
                    view = "MemoUserControl";
                    HeaderTitle = UtilClass.GetResourcesString("MenuTitleMemo");
                    _windowXaml.ReloadButton.Visibility = Visibility.Visible;
                    break;

                case "SettingModel":
                    // 設定モード
                    _windowXaml.MenuSettingModeToggleButton.IsChecked = true;
                    view = "SettingModelUserControl";
                    HeaderTitle = UtilClass.GetResourcesString("MenuTitleSettingMode");
                    _windowXaml.SettingModeTabButtonPanel.Visibility = Visibility.Visible;

                    // 日本語じゃない場合サイズ変更する
                    if (_appSaveData.LanguageProperty.Equals("Japanese") == false)
                    {
                        // Labels that are not Japanese get a single-mode tab 128 units wide.
                        _windowXaml.SingleModeInfoTabButton.Width = 128d;
                    }

                    // どちらかにデフォルトをあてる
                    if (_singletonData.OpModeTypeProperty == OpModeType.Interlocking)
                    {
                        // IsDefault marks the selected tab. Interlocking opens on the app-mode
                        // tab, the two single modes open on the single-mode tab, and any other
                        // mode marks neither.
                        _windowXaml.AppModeInfoTabButton.IsDefault = true;
                        _windowXaml.SingleModeInfoTabButton.IsDefault = false;
                    }
                    else if (_singletonData.OpModeTypeProperty == OpModeType.SingleParameters
                        || _singletonData.OpModeTypeProperty == OpModeType.SingleNoParameters)
                    {
                        _windowXaml.AppModeInfoTabButton.IsDefault = false;
                        _windowXaml.SingleModeInfoTabButton.IsDefault = true;
                    }
                    else
                    {
                        _windowXaml.AppModeInfoTabButton.IsDefault = false;
                        _windowXaml.SingleModeInfoTabButton.IsDefault = false;
                    }
                    break;

                case "Menu":
                    //メニュー
                    // 変更しない
                    _windowXaml.MenuMenuToggleButton.IsChecked = true;
                    // No view name is set, so the region keeps what it showed before.
                    break;

                case "Kiyaku":
                    //メニュー
                    _windowXaml.MenuMenuToggleButton.IsChecked = true;
                    HeaderTitle = UtilClass.GetResourcesString("MenuTitleRiyokiyaku");
                    view = "MenuKiyakuUserControl";
                    break;

                case "Tutorial":
                    //メニュー
                    _windowXaml.MenuMenuToggleButton.IsChecked = true;
                    HeaderTitle = UtilClass.GetResourcesString("MenuTitleTutorial");
                    view = "MenuTutorialUserControl";
                    break;

                case "ErrorList":
                    //メニュー
                    _windowXaml.MenuMenuToggleButton.IsChecked = true;
                    HeaderTitle = UtilClass.GetResourcesString("MenuTitleErrorCodeList");
                    view = "MenuErrorListUserControl";
                    break;

                case "Version":
                    //メニュー
                    _windowXaml.MenuMenuToggleButton.IsChecked = true;
                    HeaderTitle = UtilClass.GetResourcesString("MenuTitleVersionInfo");
                    view = "MenuVersionUserControl";
                    break;

                // Unknown names end with the blank view from above, no toggle checked and no
                // further navigation.
                default:
                    // すべて格納できない場合を想定して初期化する
                    view = string.Empty;
                    break;
            }
            #endregion

            // 条件に合致した場合の遷移処理
            if (string.Empty != view)
            {
                // Example: navi "Memo" shows the blank view first and then MemoUserControl.
                // Prism's RequestNavigate resolves the target by this registered view name.
                _regionManager.RequestNavigate("MainContentRegion", view);
            }
        }

        /// <summary>
        /// シングルモードのメニューが押されたときにダイアログを表示する
        /// </summary>
        /// <param name="parameter">メニューのパラメーター</param>
        private void CheckSingleModeMenu(string parameter)
        {
            Window Window = null;
            // Runs only in the two single modes. For Interlocking or None it returns without a
            // dialog.
            if (!(_singletonData.OpModeTypeProperty == OpModeType.SingleNoParameters || _singletonData.OpModeTypeProperty == OpModeType.SingleParameters))
            {
                return;
            }

            // ダイヤログ表示処理が必要か
            bool needsConfirmation;
            // Only TheftDeterrence, History and Memo require switching to Interlocking.
            // SettingModel and the Menu entries open without confirmation.
            if (parameter.Equals("TheftDeterrence") || parameter.Equals("History") || parameter.Equals("Memo"))
            {
                needsConfirmation = true;
            }
            else
            {
                needsConfirmation = false;
            }

            if (needsConfirmation)
            {
                // 盗難防止機能／履歴／メモ
                Window = null;
                var vlm = _app.GetViewModelAndWindow<ConfirmationDialogWindowViewModel>(new ConfirmationDialogWindowViewModel(), ref Window, "ConfirmationDialogMain");
                _confirmationDialogXaml = (Views.ConfirmationDialogWindow)Window;

                // 多言語の場合
                if (_appSaveData.LanguageProperty.Equals("Japanese") == false)
                {
                    // Text that is not Japanese gets 20 more units of dialog height.
                    _confirmationDialogXaml.Height = _confirmationDialogXaml.Height + 20d;
                }

                vlm.TitleText = string.Empty;
                vlm.ExplainText = UtilClass.GetResourcesString("MenuDialogSingleModeExplain");
                // Cancel restores the earlier menu. OK starts WriteAppMode, which writes
                // Interlocking and reads the device again before navigating.
                vlm.CancelEvent += new ConfirmationDialogWindowViewModel.CancelEventHandler(SingleModeMenuCheckCancelEvent);
                vlm.OKEvent += new ConfirmationDialogWindowViewModel.OKEventHandler(SingleModeMenuCheckOkEvent);

                OverlayVisibility = Visibility.Visible;
                _app.ShowDialogWindow(Window);
            }
        }

        // 設定画面にある、内部のイベントを取得
        // シングルモードメニューの確認ダイアログから『×』押される
        public void SingleModeMenuCheckCancelEvent(object sender)
        {
            //ナビゲート先情報を戻す
            _selectMenuParameter = _currentMenu;

            // メニューが名目上未選択の場合
            if (_currentMenu.Equals(string.Empty))
            {
                //変更する
                _selectMenuParameter = "SettingModel";
                // With no menu shown yet, settings mode opens directly through NavigateChange. It
                // is not one of the three confirmed menus, so no dialog repeats. Trace: after a
                // connect in a single mode, SetEnableMenu clears _currentMenu and targets
                // TheftDeterrence, the confirmation appears, and Cancel lands here.
                NavigateChange(_selectMenuParameter);
            }
        }

        // 設定画面にある、内部のイベントを取得
        // シングルモードメニューの確認ダイアログから『はい』押される
        public void SingleModeMenuCheckOkEvent(object sender)
        {
            // 動作モード書込処理
            _ = WriteAppMode();
        }

        /// <summary>
        /// 最小化のイベントメソッドです。
        /// </summary>
        /// <param name="x">Windowオブジェクト</param>
        private void ExecuteMinimizeCommand(object x)
        {
            //パラメータがない場合は処理しない
            if (x == null)
                return;

            //ウィンドウの状態を最小化
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 最大化のイベントメソッドです。
        /// </summary>
        /// <param name="x">Windowオブジェクト</param>
        private void ExecuteMaximizeCommand(object x)
        {
            //パラメータがない場合は処理しない
            if (x == null)
                return;

            // The cast throws if the parameter is not a Window. Hiding Maximize and showing
            // Restore matches the Maximized case of OnChangeWindowStatus.
            Window win = (Window)x;

            //ウィンドウを最大化
            SystemCommands.MaximizeWindow(win);

            //最大化ボタンを非表示にする
            _windowXaml.MaximizeWindowButton.Visibility = Visibility.Hidden;

            //元に戻すボタンを表示する
            _windowXaml.RestoreWindowButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 表示を元に戻すのイベントメソッドです。
        /// </summary>
        /// <param name="x">Windowオブジェクト</param>
        private void ExecuteRestoreCommand(object x)
        {
            //パラメータがない場合は処理しない
            if (x == null)
                return;

            // This is the mirror of the maximize handler. The button pair here matches the Normal
            // default of OnChangeWindowStatus.
            Window win = (Window)x;

            //ウィンドウを元に戻す
            SystemCommands.RestoreWindow(win);

            //最大化ボタンを表示する
            _windowXaml.MaximizeWindowButton.Visibility = Visibility.Visible;

            //元に戻すボタンを非表示にする
            _windowXaml.RestoreWindowButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// ウィンドウ状態変更時の実行メソッドです。
        /// </summary>
        private void OnChangeWindowStatus()
        {
            // Reads the window's own state. Minimized leaves the button pair as it was, and Normal
            // is handled by the default case.
            switch (_windowXaml.WindowState)
            {
                case WindowState.Minimized:
                    //最小化の場合はそのまま
                    break;

                case WindowState.Maximized:
                    //最大化ボタンを非表示にする
                    _windowXaml.MaximizeWindowButton.Visibility = Visibility.Hidden;

                    //元に戻すボタンを表示する
                    _windowXaml.RestoreWindowButton.Visibility = Visibility.Visible;
                    break;

                //Normal
                default:
                    //最大化ボタンを表示する
                    _windowXaml.MaximizeWindowButton.Visibility = Visibility.Visible;

                    //元に戻すボタンを非表示にする
                    _windowXaml.RestoreWindowButton.Visibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// 終了ボタンのイベントメソッドです。
        /// </summary>
        /// <param name="x">Windowオブジェクト</param>
        private void ExecuteCloseCommand(object x)
        {
            //パラメータがない場合は処理しない
            if (x == null)
                return;

            // The port is closed before Shutdown, so the device connection is released as the app
            // exits.
            _serialPortService.Close();
            OutputLogsModel.DebugLog("Port Close");
            Application.Current.Shutdown();
        }

        // 設定画面にある、内部のイベントを取得
        // Alertダイアログ画面から『×』押される
        public void AlertCancelEvent(object sender)
        {
            // Returns the app to the disconnected state: cached data reset, port closed, overlay
            // cleared and the main window brought forward.
            _singletonData.InitializePropertyData();
            _serialPortService.Close();

            OverlayVisibility = Visibility.Hidden;
            Application.Current.MainWindow.Activate();

            // The type is set to None before SetEnableMenu runs, so that call takes neither the
            // adaptor-history check nor the adapter-only branch.
            _singletonData.ConnectMachineTypeProperty = ConnectMachineType.None;

            //メニューを初期化
            SetEnableMenu();

            // SetEnableMenu turns panels on and may navigate. These four panels are disabled after
            // it, and the DisconnectedUserControl request at the end replaces whatever it
            // navigated to.
            _windowXaml.MenuTheftDeterrencePanel.IsEnabled = false;
            _windowXaml.MenuHistoryePanel.IsEnabled = false;
            _windowXaml.MenuMemoPanel.IsEnabled = false;
            _windowXaml.MenuSettingModePanel.IsEnabled = false;

            HeaderTitle = string.Empty;

            _windowXaml.HistoryTabButtonPanel.Visibility = Visibility.Hidden;
            _windowXaml.SettingModeTabButtonPanel.Visibility = Visibility.Hidden;
            _windowXaml.ReloadButton.Visibility = Visibility.Hidden;
            _windowXaml.ExportButton.Visibility = Visibility.Hidden;

            ImageSource = string.Empty;
            ContextConnectMenuHeaderTitle = string.Empty;
            _regionManager.RequestNavigate("MainContentRegion", "DisconnectedUserControl");

            // The backing field is cleared directly, so no ErrorCode change is raised. The next
            // failure again gets the generic connection alert.
            _errorCode = string.Empty;
            OutputLogsModel.DebugLog("接続がキャンセルされました");
        }

        // 設定画面にある、内部のイベントを取得
        // Loadingダイアログ画面から『×』押される
        public void LoadCancelEvent(object sender)
        {
            // The loading window is closed first. GetInitDataAsync checks loadingVm.IsCancel
            // between its steps and returns without closing it a second time.
            _loadingXaml.Close();

            _alertDialogXaml = null;
            Window Window = null;
            var vlm = _app.GetViewModelAndWindow<AlertDialogWindowViewModel>(new AlertDialogWindowViewModel(), ref Window, "AlertDialogMain");
            _alertDialogXaml = (Views.AlertDialogWindow)Window;
            vlm.TitleText = UtilClass.GetResourcesString("AlertDialog001Title");
            vlm.ExplainText = UtilClass.GetResourcesString("AlertDialog001Explain");
            // Closing this alert runs AlertCancelEvent, which finishes the switch to the
            // disconnected view.
            vlm.CancelEvent += new AlertDialogWindowViewModel.CancelEventHandler(AlertCancelEvent);

            OverlayVisibility = Visibility.Visible;
            _app.ShowDialogWindow(Window);
        }

        /// <summary>
        /// 機器アドレス取得メソッドです。
        /// <para>機器の接続状態を判定するために呼び出しています</para>
        /// </summary>
        public async Task GetInitDataAsync()
        {
            // The loading window is kept in _loadingXaml so that LoadCancelEvent,
            // InterruptAndCloseLoadingDialog and the error handlers can close it.
            _loadingXaml = null;
            Window window = null;
            LoadingWindowViewModel loadingVm = _app.GetViewModelAndWindow<LoadingWindowViewModel>(new LoadingWindowViewModel(), ref window, "LoadingMain");
            _loadingXaml = (Views.LoadingWindow)window;
            loadingVm.CancelEvent += new LoadingWindowViewModel.CancelEventHandler(LoadCancelEvent);

            OverlayVisibility = Visibility.Visible;
            _app.ShowWindow(window);

            // シングルトンで管理しているデータを初期化
            _singletonData.InitializePropertyData();

            // 認証確認
            if (_isSpecifyingPortNumber)
            {
                // A port chosen in the port dialog is the only one tried.
                _serialPortService.Open(_appSaveData.ComPortProperty);
                _singletonData.IsAuthenticatedProperty = await SetAuthComamnd();
            }
            else
            {
                _serialPortService.Open(_appSaveData.ComPortProperty);
                // Otherwise the saved port is tried first.
                _singletonData.IsAuthenticatedProperty = await SetAuthComamnd();

                // 失敗した場合は、全ポート確認
                if (_singletonData.IsAuthenticatedProperty == false)
                {
                    // Each listed port is tried in turn and written into ComPortProperty, so the
                    // saved setting ends on the port that authenticated or on the last one tried.
                    // Example: saved COM4 fails and the list is {COM3, COM4}. COM3 is tried; if it
                    // passes, the check at the top of the loop breaks before COM4.
                    foreach (string port in _singletonData.PortNameListProperty)
                    {
                        // 認識済の場合は、ループ終了
                        if (_singletonData.IsAuthenticatedProperty == true)
                        {
                            break;
                        }

                        _appSaveData.ComPortProperty = port;
                        // The earlier port is closed before the next one is opened and challenged
                        // by SetAuthComamnd.
                        _serialPortService.Close();
                        _serialPortService.Open(_appSaveData.ComPortProperty);
                        _singletonData.IsAuthenticatedProperty = await SetAuthComamnd();
                    }
                }
            }

            // 認証してないことが判明した場合は、例外メッセージ表示
            if (_singletonData.IsAuthenticatedProperty == false)
            {
                // Every try failed. The loading window closes and the main window is brought
                // forward. A generic alert follows only if no ErrorCode was set during the
                // exchanges.
                OutputLogsModel.DebugLog("全ポートで認証失敗");
                _loadingXaml.Close();
                Application.Current.MainWindow.Activate();

                // 失敗した場合、エラーコードが付与されていないので、エラーコードを再表示
                if (ErrorCode.Equals(string.Empty))
                {
                    //エラーコード指定なしの場合
                    ShowErrorConnect();
                }
                return;
            }

            // The port name is remembered so ComPortSaveEvent can tell whether a saved port is the
            // one already connected. The specify flag is reset so the next connect scans again.
            _connectingPortName = _appSaveData.ComPortProperty;
            _isSpecifyingPortNumber = false;

            // 詳細情報取得
            bool IsUnitOrAppMode = false;
            bool IsConnectMachine = false;
            bool IsMpuVersion = false;
            bool IsBatteryPin = false;
            bool IsBatteryCPin = false;
            bool IsToolCPin = false;
            bool IsBatteryTimer = false;
            bool IsBatteryOwnerName = false;
            bool IsBatteryModelName = false;
            bool IsToolModelName = false;
            bool IsToolOwnerName = false;
            bool IsAdapterModelName = false;

            #region 認証を通れば必ず実行場所

            // This is always true here because of the failure return above. The three reads fetch
            // op mode, machine type and MPU version, adding 20 progress each: 20 + 20 + 20 = 60.
            if (_singletonData.IsAuthenticatedProperty)
            {
                loadingVm.ProgressValue += 20;
                // IsCancel is checked before each step. Returning here does not close the loading
                // window; LoadCancelEvent has done that.
                if (loadingVm.IsCancel)
                {
                    return;
                }

                IsUnitOrAppMode = await GetOpMode();
                if (!IsUnitOrAppMode)
                {
                    // A failed read closes the loading window and hides the overlay if ErrorCode
                    // is empty. No alert is raised from this method.
                    InterruptAndCloseLoadingDialog();
                    return;
                }

                loadingVm.ProgressValue += 20;
                if (loadingVm.IsCancel)
                {
                    return;
                }

                IsConnectMachine = await GetConnectMachine();
                if (!IsConnectMachine)
                {
                    InterruptAndCloseLoadingDialog();
                    return;
                }

                loadingVm.ProgressValue += 20;
                if (loadingVm.IsCancel)
                {
                    return;
                }

                IsMpuVersion = await GetMpuVersion();
                if (!IsMpuVersion)
                {
                    InterruptAndCloseLoadingDialog();
                    return;
                }
            }

            #endregion

            // 工具A/アダプタ/バッテリ接続時
            if (_singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.ToolA_Adapter_Battery)
            {
                // Progress in the tool A branch: 60 + 20, then +5 +5 +10 in Interlocking or +20
                // otherwise, reaching 100 either way.
                loadingVm.ProgressValue += 20;
                if (loadingVm.IsCancel)
                {
                    return;
                }

                // バッテリー情報(モデル名)取得
                IsBatteryModelName = await GetBatteryModelName();
                if (!IsBatteryModelName)
                {
                    InterruptAndCloseLoadingDialog();
                    return;
                }

                // Battery PIN, C-PIN, timer and owner name are read only in Interlocking mode.
                if (_singletonData.OpModeTypeProperty == OpModeType.Interlocking)
                {
                    loadingVm.ProgressValue += 5;
                    if (loadingVm.IsCancel)
                    {
                        return;
                    }

                    // バッテリー情報(バッテリPIN)取得
                    IsBatteryPin = await GetBatteryPin();
                    if (!IsBatteryPin)
                    {
                        InterruptAndCloseLoadingDialog();
                        return;
                    }

                    // バッテリー情報取得
                    if (_singletonData.IsXgtAdaptorProperty)
                    {
                        // The C-PIN request variant depends on IsXgtAdaptorProperty, which
                        // GetBatteryModelName set from the model name just read. The model name
                        // read must therefore come first.
                        IsBatteryCPin = await GetBatteryCPinForXgtAdaptor();
                    }
                    else
                    {
                        IsBatteryCPin = await GetBatteryCPin();
                    }

                    if (!IsBatteryCPin)
                    {
                        InterruptAndCloseLoadingDialog();
                        return;
                    }

                    loadingVm.ProgressValue += 5;
                    if (loadingVm.IsCancel)
                    {
                        return;
                    }

                    // Timer and owner name are read only when IsXgtAdaptorProperty is false.
                    if (!_singletonData.IsXgtAdaptorProperty)
                    {
                        IsBatteryTimer = await GetBatteryTimer();
                        if (!IsBatteryTimer)
                        {
                            InterruptAndCloseLoadingDialog();
                            return;
                        }

                        // The owner name must be read before the check below. That check writes an
                        // empty name when the battery PIN flag reports no registration, and the
                        // write first collates BatteryCPinVaueProperty, so the C-PIN read above
                        // must come earlier still.
                        IsBatteryOwnerName = await ReadBatteryOwnerName();
                        if (!IsBatteryOwnerName)
                        {
                            InterruptAndCloseLoadingDialog();
                            return;
                        }

                        // 「所有者を登録する」で登録中の場合のみ実施する
                        if (_singletonData.BatteryOwnerNameProperty != string.Empty)
                        {
                            // BPINフラグ=00（登録未実施）
                            if (UtilClass.IsBatteryCpinFlag(_singletonData.BatteryPinFlagProperty) == false)
                            {
                                // OWNER NAMEを空欄登録する
                                IsBatteryOwnerName = await WriteBatteryOwnerName(string.Empty);
                                if (!IsBatteryOwnerName)
                                {
                                    InterruptAndCloseLoadingDialog();
                                    return;
                                }
                            }
                        }
                    }

                    // 工具情報取得
                    loadingVm.ProgressValue += 10;
                    if (loadingVm.IsCancel)
                    {
                        return;
                    }

                    // In both modes the tool model name is read before the tool C-PIN, so
                    // ToolModelNameProperty is ready for the header and the logo.
                    IsToolModelName = await GetToolModelName();
                    if (!IsToolModelName)
                    {
                        InterruptAndCloseLoadingDialog();
                        return;
                    }
                }
                else
                {
                    // 工具情報（工具モデル名）取得
                    loadingVm.ProgressValue += 20;
                    if (loadingVm.IsCancel)
                    {
                        return;
                    }

                    IsToolModelName = await GetToolModelName();
                    if (!IsToolModelName)
                    {
                        InterruptAndCloseLoadingDialog();
                        return;
                    }
                }

                // The tool C-PIN and flag come from small memo 2 and must be read before the
                // owner-name check. That check writes an empty tool owner name when
                // ToolCPinVaueProperty is "0000".
                IsToolCPin = await GetToolCPinSmallMemo2();
                if (!IsToolCPin)
                {
                    InterruptAndCloseLoadingDialog();
                    return;
                }

                IsToolOwnerName = await ReadToolOwnerName();
                if (!IsToolOwnerName)
                {
                    InterruptAndCloseLoadingDialog();
                    return;
                }

                // 「所有者を登録する」で登録中の場合のみ実施する
                if (_singletonData.ToolOwnerNameProperty != string.Empty)
                {
                    // CPINが0000
                    if (_singletonData.ToolCPinVaueProperty.Equals("0000"))
                    {
                        // OWNER NAMEを空欄登録する
                        IsToolOwnerName = await WriteToolOwnerName(string.Empty);
                        if (!IsToolOwnerName)
                        {
                            InterruptAndCloseLoadingDialog();
                            return;
                        }
                    }
                }
                // Each type branch calls SetEnableMenu once its reads are done, so menus and
                // navigation use the data just loaded.
                SetEnableMenu();
            }

            // 工具B/アダプタ/バッテリ接続時
            if (_singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.ToolB_Adapter_Battery)
            {
                // The tool B branch reads the battery as tool A does, but takes the tool C-PIN
                // from ReadToolSmallMemo2 and reads no tool model or owner name.
                loadingVm.ProgressValue += 20;
                if (loadingVm.IsCancel)
                {
                    return;
                }

                // バッテリー情報(モデル名)取得
                IsBatteryModelName = await GetBatteryModelName();
                if (!IsBatteryModelName)
                {
                    InterruptAndCloseLoadingDialog();
                    return;
                }

                if (_singletonData.OpModeTypeProperty == OpModeType.Interlocking)
                {
                    loadingVm.ProgressValue += 10;
                    if (loadingVm.IsCancel)
                    {
                        return;
                    }

                    // バッテリー情報(バッテリPIN)取得
                    IsBatteryPin = await GetBatteryPin();
                    if (!IsBatteryPin)
                    {
                        InterruptAndCloseLoadingDialog();
                        return;
                    }

                    // バッテリー情報取得
                    if (_singletonData.IsXgtAdaptorProperty)
                    {
                        IsBatteryCPin = await GetBatteryCPinForXgtAdaptor();
                    }
                    else
                    {
                        IsBatteryCPin = await GetBatteryCPin();
                    }

                    if (!IsBatteryCPin)
                    {
                        InterruptAndCloseLoadingDialog();
                        return;
                    }

                    loadingVm.ProgressValue += 10;
                    if (loadingVm.IsCancel)
                    {
                        return;
                    }

                    if (!_singletonData.IsXgtAdaptorProperty)
                    {
                        IsBatteryTimer = await GetBatteryTimer();
                        if (!IsBatteryTimer)
                        {
                            InterruptAndCloseLoadingDialog();
                            return;
                        }

                        IsBatteryOwnerName = await ReadBatteryOwnerName();
                        if (!IsBatteryOwnerName)
                        {
                            InterruptAndCloseLoadingDialog();
                            return;
                        }

                        // 「所有者を登録する」で登録中の場合のみ実施する
                        if (_singletonData.BatteryOwnerNameProperty != string.Empty)
                        {
                            // BPINフラグ'▲=00（登録未実施）
                            if (UtilClass.IsBatteryCpinFlag(_singletonData.BatteryPinFlagProperty) == false)
                            {
                                // OWNER NAMEを空欄登録する
                                IsBatteryOwnerName = await WriteBatteryOwnerName(string.Empty);
                                if (!IsBatteryOwnerName)
                                {
                                    InterruptAndCloseLoadingDialog();
                                    return;
                                }
                            }
                        }
                    }

                    // Reset before ReadToolSmallMemo2, which only ever sets it to true, and only
                    // when the four PIN pieces of small memo 2 are all FF.
                    _isPinAreaOfToolBAllF = false;
                    // 工具（メモ小情報）取得
                    bool isReadToolCPin = false;
                    isReadToolCPin = await ReadToolSmallMemo2();
                    if (!isReadToolCPin)
                    {
                        InterruptAndCloseLoadingDialog();
                        return;
                    }

                    // A PIN area that is all FF is rewritten by InitPinAreaOfControllerB and then
                    // read back.
                    if (_isPinAreaOfToolBAllF)
                    {
                        bool isInitPinAreaOfControllerB = false;
                        isInitPinAreaOfControllerB = await InitPinAreaOfControllerB();

                        if (!isInitPinAreaOfControllerB)
                        {
                            InterruptAndCloseLoadingDialog();
                            return;
                        }
                    }
                }
                else
                {
                    // Outside Interlocking the battery PIN reads are skipped and progress moves by
                    // 40 in one step.
                    loadingVm.ProgressValue += 40;
                }
                SetEnableMenu();
            }

            // アダプタ/バッテリ接続時
            if (_singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.Adapter_Battery)
            {
                // Same battery sequence as the tool B branch, without any tool read.
                loadingVm.ProgressValue += 20;
                if (loadingVm.IsCancel)
                {
                    return;
                }

                // バッテリー情報(モデル名)取得
                IsBatteryModelName = await GetBatteryModelName();
                if (!IsBatteryModelName)
                {
                    InterruptAndCloseLoadingDialog();
                    return;
                }

                if (_singletonData.OpModeTypeProperty == OpModeType.Interlocking)
                {
                    loadingVm.ProgressValue += 10;
                    if (loadingVm.IsCancel)
                    {
                        return;
                    }

                    // バッテリー情報(バッテリPIN)取得
                    IsBatteryPin = await GetBatteryPin();
                    if (!IsBatteryPin)
                    {
                        InterruptAndCloseLoadingDialog();
                        return;
                    }

                    // バッテリー情報取得
                    if (_singletonData.IsXgtAdaptorProperty)
                    {
                        IsBatteryCPin = await GetBatteryCPinForXgtAdaptor();
                    }
                    else
                    {
                        IsBatteryCPin = await GetBatteryCPin();
                    }
                    if (!IsBatteryCPin)
                    {
                        InterruptAndCloseLoadingDialog();
                        return;
                    }

                    loadingVm.ProgressValue += 10;
                    if (loadingVm.IsCancel)
                    {
                        return;
                    }

                    if (!_singletonData.IsXgtAdaptorProperty)
                    {
                        IsBatteryTimer = await GetBatteryTimer();
                        if (!IsBatteryTimer)
                        {
                            InterruptAndCloseLoadingDialog();
                            return;
                        }

                        IsBatteryOwnerName = await ReadBatteryOwnerName();
                        if (!IsBatteryOwnerName)
                        {
                            InterruptAndCloseLoadingDialog();
                            return;
                        }

                        // 「所有者を登録する」で登録中の場合のみ実施する
                        if (_singletonData.BatteryOwnerNameProperty != string.Empty)
                        {
                            // BPINフラグ'▲=00（登録未実施）
                            if (UtilClass.IsBatteryCpinFlag(_singletonData.BatteryPinFlagProperty) == false)
                            {
                                // OWNER NAMEを空欄登録する
                                IsBatteryOwnerName = await WriteBatteryOwnerName(string.Empty);
                                if (!IsBatteryOwnerName)
                                {
                                    InterruptAndCloseLoadingDialog();
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    loadingVm.ProgressValue += 40;
                }
                SetEnableMenu();
            }

            // 工具A/アダプタ接続時
            // 工具B/アダプタ接続時
            if (_singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.ToolA_Adapter
            || _singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.ToolB_Adapter)
            {
                // Tool-plus-adapter types read the adapter model name and the tool C-PIN from
                // small memo 2.
                loadingVm.ProgressValue += 40;
                if (loadingVm.IsCancel)
                {
                    return;
                }

                // アダプタ情報（アダプタモデル名）取得
                IsAdapterModelName = await GetAdapterModelName();
                if (!IsAdapterModelName)
                {
                    InterruptAndCloseLoadingDialog();
                    return;
                }

                IsToolCPin = await GetToolCPinSmallMemo2();
                if (!IsToolCPin)
                {
                    InterruptAndCloseLoadingDialog();
                    return;
                }
                SetEnableMenu();
            }

            // アダプタ接続時
            if (_singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.None)
            {
                // The type branches are separate ifs. Only this last one changes the type: a
                // readable adapter model name turns None into Adapter, which SetEnableMenu treats
                // as adapter only. So at most one branch runs per call.
                loadingVm.ProgressValue += 40;
                if (loadingVm.IsCancel)
                {
                    return;
                }

                // アダプタ情報（アダプタモデル名）取得
                IsAdapterModelName = await GetAdapterModelName();
                if (!IsAdapterModelName)
                {
                    InterruptAndCloseLoadingDialog();
                    return;
                }

                if (IsAdapterModelName == true)
                {
                    _singletonData.ConnectMachineTypeProperty = SingletonDataModel.ConnectMachineType.Adapter;
                }
                SetEnableMenu();
            }

            // 接続機器をコンテキストメニューのヘッダーに表示(XGTアダプタは"PDC"と表示する)
            ContextConnectMenuHeaderTitle = UtilClass.SetConnectStatus(_singletonData.ConnectMachineTypeProperty, _singletonData.IsToolModelSeriesProperty,
                _singletonData.OpModeTypeProperty, _singletonData.ToolModelNameProperty, _singletonData.BatteryModelNameProperty, _singletonData.AdapterModelNameProperty);

            // Success path: IsCancel is cleared, the loading window closes, and the header text
            // above has already been built from the loaded data.
            loadingVm.IsCancel = false;
            _loadingXaml.Close();
            // In the single modes the overlay is left as it is. SetEnableMenu may already have
            // opened the single-mode confirmation, which raised it.
            if (_singletonData.OpModeTypeProperty != OpModeType.SingleParameters
                && _singletonData.OpModeTypeProperty != OpModeType.SingleNoParameters)
            {
                OverlayVisibility = Visibility.Hidden;
            }

            Application.Current.MainWindow.Activate();

            // The logo is picked from the machine type and tool model read above.
            ImageSource = UtilClass.GetMachineImageFileByConnectMachine(_singletonData.ConnectMachineTypeProperty, _singletonData.ToolModelNameProperty);
        }

        /// <summary>
        /// コントローラBのPIN領域をクリアするメソッド
        /// </summary>
        /// <returns>処理成功可否</returns>
        private async Task<bool> InitPinAreaOfControllerB()
        {
            bool IsWriteToolSmallMemo2 = false;
            bool IsReadToolSmallMemo2 = false;

            // ReadToolSmallMemo2 kept the memo text; it is converted back by
            // ConvertOptionDataForPost with a length of 24, so the user memo is written again with
            // the PIN area.
            byte[] toolMemoBefore = _serialPortService.ConvertOptionDataForPost(_memoToolB, 24, true);
            List<byte> memo = new List<byte>();
            // Four zero bytes go in front of the memo bytes. When the conversion returns 24 bytes
            // the post carries 28.
            for (int i = 0; i < 4; i++)
            {
                memo.Add(Convert.ToByte(0));
            }
            for (int i = 0; i < toolMemoBefore.Length; i++)
            {
                memo.Add(toolMemoBefore[i]);
            }

            IsWriteToolSmallMemo2 = await WriteToolSmallMemo2(memo.ToArray());
            if (IsWriteToolSmallMemo2 == false)
            {
                return false;
            }

            // 工具情報（メモ小）取得
            IsReadToolSmallMemo2 = await ReadToolSmallMemo2();
            if (!IsReadToolSmallMemo2)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 認証のメソッドです。
        /// <para>この結果によって、機器自体の接続有無も決まる</para>
        /// </summary>
        /// <returns>認証結果</returns>
        private async Task<bool> SetAuthComamnd()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetAuth));
            // The base auth command gets the app's major and minor version appended as two-digit
            // hex. Example: "1.2.3" appends "0102"; "12.10.0" appends "0C0A".
            string sendCommand = SendCommandClass.GetAuth;
            string appVersion = UtilClass.GetAppVersion();
            OutputLogsModel.DebugLog("アプリバージョン : " + appVersion);
            if (!string.IsNullOrEmpty(appVersion))
            {
                string[] ver = appVersion.Split(".");
                // A version with fewer than three dot-separated parts fails authentication before
                // anything is sent.
                if (ver.Length < 3) { return false; }

                string option = string.Empty;
                int versionNum = 0;
                if (int.TryParse(ver[0], out versionNum))
                {
                    option += versionNum.ToString("X2");
                }
                if (int.TryParse(ver[1], out versionNum))
                {
                    option += versionNum.ToString("X2");
                }

                // A non-numeric major or minor leaves option shorter than four characters, which
                // also fails. An empty or null version sends the base command unchanged.
                if (option.Length < 4) { return false; }
                sendCommand += option;
            }

            (Services.SerialPortService.CommandStatus, byte[]) res = await _serialPortService.SendCommandAsync(sendCommand, 3000);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                // The reply must hold at least 14 bytes, because the challenge sits at offsets 10
                // to 13. A shorter reply reports "FF41" to CheckErrorCode and fails.
                if (res.Item2.Length < 14)
                {
                    _serialPortService.CheckErrorCode("FF41");
                    return false;
                }
                byte[] result = new byte[2];

                // The four challenge bytes are turned into text. Its first two characters give
                // result[1] and the next two give result[0], so the halves are swapped before
                // GetAuthInfo computes the answer.
                string quiz = UtilClass.EncodeBytesToString(new byte[] { res.Item2[10], res.Item2[11], res.Item2[12], res.Item2[13] });

                // 上位・下位バイトを入れ替えて格納
                result[1] = UtilClass.EncodeStringToX16(quiz.Substring(0, 2));
                result[0] = UtilClass.EncodeStringToX16(quiz.Substring(2, 2));

                // 機器取得データ　機器が行う計算行為により認証キーを取得
                byte[] ResponseBytes = _serialPortService.GetAuthInfo(result);

                // The answer goes back high byte first. ResponseBytes {0x34, 0x12} is sent as
                // "1234" after the command text, and the reply may take up to 20 seconds.
                OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "SendAuthenticationResult");

                // 機器に格納されているデータと比較し認証を解析する
                res = await _serialPortService.SendCommandAsync($"AT-B MACA {ResponseBytes[1]:X2}{ResponseBytes[0]:X2}", 20000);
                string authResponse = UtilClass.EncodeBytesToString(res.Item2);
                // Success needs an OK status and no "41" anywhere in the reply text. Any other
                // result falls through to false.
                if (res.Item1 == Services.SerialPortService.CommandStatus.OK && authResponse.IndexOf("41") < 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 動作モードを取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> GetOpMode()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetOpModeType));
            (Services.SerialPortService.CommandStatus, byte[]) res = await _serialPortService.SendCommandAsync(SendCommandClass.GetOpModeType, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                int result;
                try
                {
                    // A parse failure, from a malformed reply or from the conversion, becomes 99,
                    // which maps to None below. Example: a value of "01" parses to 1 and is stored
                    // as "1", giving SingleNoParameters.
                    result = int.Parse(UtilClass.ConvertOptionValue(UtilClass.EncodeBytesToString(res.Item2), false));
                }
                catch (Exception)
                {
                    result = 99;
                }

                _singletonData.OpModeProperty = result.ToString();
                OutputLogsModel.DebugLog("動作モード: " + _singletonData.OpModeProperty);

                // OPモードタイプ格納
                switch (_singletonData.OpModeProperty)
                {
                    case "0":
                        _singletonData.OpModeTypeProperty = OpModeType.Interlocking;
                        break;
                    case "1":
                        _singletonData.OpModeTypeProperty = OpModeType.SingleNoParameters;
                        break;
                    case "2":
                        _singletonData.OpModeTypeProperty = OpModeType.SingleParameters;
                        break;
                    default:
                        _singletonData.OpModeTypeProperty = OpModeType.None;
                        break;
                }

                // Any OK reply counts as success, even when the mode maps to None. Callers stop
                // only on a status other than OK.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 機器接続を取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> GetConnectMachine()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetConnectMachine));
            (Services.SerialPortService.CommandStatus, byte[]) res = await _serialPortService.SendCommandAsync(SendCommandClass.GetConnectMachine, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = UtilClass.EncodeBytesToString(res.Item2);

                // 先頭4桁を切り出し
                _singletonData.ConnectMachineProperty = UtilClass.ConvertOptionValue(responseValue, true);
                OutputLogsModel.DebugLog("機器接続確認: " + _singletonData.ConnectMachineProperty);

                // "0011" maps to ToolA_Adapter_Battery, "0012" to ToolB_Adapter_Battery and "0010"
                // to Adapter_Battery. "0001", "0002" and any other code give None, which
                // GetInitDataAsync then checks as a plain adapter. WriteSubjectMachine reuses the
                // fourth character of this string.
                switch (_singletonData.ConnectMachineProperty)
                {
                    case "0011":
                        _singletonData.ConnectMachineTypeProperty = SingletonDataModel.ConnectMachineType.ToolA_Adapter_Battery;
                        break;

                    case "0001":
                        _singletonData.ConnectMachineTypeProperty = SingletonDataModel.ConnectMachineType.None;
                        break;

                    case "0012":
                        _singletonData.ConnectMachineTypeProperty = SingletonDataModel.ConnectMachineType.ToolB_Adapter_Battery;
                        break;

                    case "0002":
                        _singletonData.ConnectMachineTypeProperty = SingletonDataModel.ConnectMachineType.None;
                        break;

                    case "0010":
                        _singletonData.ConnectMachineTypeProperty = SingletonDataModel.ConnectMachineType.Adapter_Battery;
                        break;

                    default:
                        _singletonData.ConnectMachineTypeProperty = SingletonDataModel.ConnectMachineType.None;
                        break;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// MPUバージョンを取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> GetMpuVersion()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetMpuVersion));
            (Services.SerialPortService.CommandStatus, byte[]) res = await _serialPortService.SendCommandAsync(SendCommandClass.GetMpuVersion, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = UtilClass.EncodeBytesToString(res.Item2);

                // 先頭44桁を切り出し
                _singletonData.MpuVersionProperty = UtilClass.ConvertOptionValue(responseValue, true);
                OutputLogsModel.DebugLog("MPUバージョン: " + _singletonData.MpuVersionProperty);

                // The split reply must exist. Its third piece decides IsMpuAdmin through
                // IsMpuAdministrator.
                string[] target = UtilClass.GetSplitOption(responseValue, false);
                if (target == null) { return false; }

                _singletonData.IsMpuAdmin = UtilClass.IsMpuAdministrator(target[2]);
                OutputLogsModel.DebugLog($"MPU_VERSIONの管理者権限: {_singletonData.IsMpuAdmin}");

                return true;
            }
            return false;
        }

        /// <summary>
        /// バッテリーPINを取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> GetBatteryPin()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetBatteryPin));
            (Services.SerialPortService.CommandStatus, byte[]) res = await _serialPortService.SendCommandAsync(SendCommandClass.GetBatteryPin, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = UtilClass.EncodeBytesToString(res.Item2);

                // 先頭44桁を切り出し
                string result = UtilClass.ConvertOptionValue(responseValue, true);

                // The reply needs 48 characters: 40–41 are the monitor flag, 42–43 the PIN flag
                // and 44–47 the PIN in hex. Example: "04D2" becomes 1234 and is stored as "1234";
                // "000A" becomes 10 and is padded to "0010".
                if (result.Length >= 48)
                {
                    string pin = result.Substring(44, 4);
                    _singletonData.BatteryPinVaueProperty = UtilClass.ConvertLeftZeroPadding(4, UtilClass.Convert16xTo10x(pin).ToString());
                    _singletonData.BatteryPinFlagProperty = result.Substring(42, 2);
                    _singletonData.BatteryMonitorFlagProperty = result.Substring(40, 2);

                    OutputLogsModel.DebugLog("バッテリPIN(値): " + _singletonData.BatteryPinVaueProperty);
                    OutputLogsModel.DebugLog("バッテリPINフラグ: " + _singletonData.BatteryPinFlagProperty);
                    OutputLogsModel.DebugLog("モニタキャンペーンバッテリフラグ: " + _singletonData.BatteryMonitorFlagProperty);

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// バッテリーC-PINを取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> GetBatteryCPin()
        {
            // 送信に渡すコマンドの組み立て
            List<byte> optionList = new List<byte>();
            // Five option bytes are built with EncodeStringToX16 and posted with the C-PIN
            // command. The adaptor variant below differs only in the third and fourth bytes.
            optionList.Add(UtilClass.EncodeStringToX16("C0"));
            optionList.Add(UtilClass.EncodeStringToX16("00"));
            optionList.Add(UtilClass.EncodeStringToX16("56"));
            optionList.Add(UtilClass.EncodeStringToX16("02"));
            optionList.Add(UtilClass.EncodeStringToX16("00"));

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetBatteryCPin));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.GetBatteryCPin, optionList.ToArray(), DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = res.Item2;

                // 先頭4桁を切り出し
                string result = UtilClass.ConvertOptionValue(responseValue, true);

                // The PIN is at characters 2–5 of the reply. With fewer than 8 characters,
                // BatteryCPinVaueProperty keeps its earlier value and the method still returns
                // true.
                if (result.Length >= 8)
                {
                    string pin = result.Substring(2, 4);
                    _singletonData.BatteryCPinVaueProperty = UtilClass.ConvertLeftZeroPadding(4, UtilClass.Convert16xTo10x(pin).ToString());
                }

                OutputLogsModel.DebugLog("バッテリC-PIN(値): " + _singletonData.BatteryCPinVaueProperty);

                return true;
            }
            return false;
        }

        /// <summary>
        /// バッテリーのC-PINをXGTアダプタから取得します。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> GetBatteryCPinForXgtAdaptor()
        {
            // 送信に渡すコマンドの組み立て
            List<byte> optionList = new List<byte>();
            optionList.Add(UtilClass.EncodeStringToX16("C0"));
            optionList.Add(UtilClass.EncodeStringToX16("00"));
            optionList.Add(UtilClass.EncodeStringToX16("34"));
            optionList.Add(UtilClass.EncodeStringToX16("00"));
            optionList.Add(UtilClass.EncodeStringToX16("00"));

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetBatteryCPin) + " (XGTアダプタ)");
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.GetBatteryCPin, optionList.ToArray(), DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = res.Item2;

                // 先頭4桁を切り出し
                string result = UtilClass.ConvertOptionValue(responseValue, true);

                // Parsed the same way as GetBatteryCPin, including keeping the earlier value for a
                // short reply.
                if (result.Length >= 8)
                {
                    string pin = result.Substring(2, 4);
                    _singletonData.BatteryCPinVaueProperty = UtilClass.ConvertLeftZeroPadding(4, UtilClass.Convert16xTo10x(pin).ToString());
                }

                OutputLogsModel.DebugLog("バッテリC-PIN(値): " + _singletonData.BatteryCPinVaueProperty);

                return true;
            }
            return false;
        }

        /// <summary>
        /// 機器C-PINをメモ大から取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> GetToolCPinBigMemo()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetToolBigMemo));
            (Services.SerialPortService.CommandStatus, byte[]) res = await _serialPortService.SendCommandAsync(SendCommandClass.GetToolBigMemo, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = UtilClass.EncodeBytesToString(res.Item2);

                // 先頭468桁を切り出し
                string result = UtilClass.ConvertOptionValue(responseValue, true);

                // Big memo layout: the flag is at characters 462–463 and the PIN at 464–467, so at
                // least 468 characters are required.
                if (result.Length >= 464 + 4)
                {
                    string pin = result.Substring(464, 4);
                    _singletonData.ToolCPinVaueProperty = UtilClass.ConvertLeftZeroPadding(4, UtilClass.Convert16xTo10x(pin).ToString());
                    _singletonData.ToolCPinFlagProperty = result.Substring(462, 2);

                    OutputLogsModel.DebugLog("メモ大:機器C-PIN(値): " + _singletonData.ToolCPinVaueProperty);
                    OutputLogsModel.DebugLog("メモ大:機器PINフラグ: " + _singletonData.ToolCPinFlagProperty);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 機器C-PINをメモ小から取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> GetToolCPinSmallMemo2()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetToolSmallMemo2));
            (Services.SerialPortService.CommandStatus, byte[]) res = await _serialPortService.SendCommandAsync(SendCommandClass.GetToolSmallMemo2, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = UtilClass.EncodeBytesToString(res.Item2);

                // 先頭56桁を切り出し
                string result = UtilClass.ConvertOptionValue(responseValue, true);

                // Small memo 2 layout as read here: the flag is at characters 50–51 and the PIN at
                // 52–55. A shorter reply fails.
                if (result.Length >= 52 + 4)
                {
                    string pin = result.Substring(52, 4);
                    _singletonData.ToolCPinVaueProperty = UtilClass.ConvertLeftZeroPadding(4, UtilClass.Convert16xTo10x(pin).ToString());
                    _singletonData.ToolCPinFlagProperty = result.Substring(50, 2);

                    OutputLogsModel.DebugLog("メモ小:機器C-PIN(値): " + _singletonData.ToolCPinVaueProperty);
                    OutputLogsModel.DebugLog("メモ小:機器PINフラグ: " + _singletonData.ToolCPinFlagProperty);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// バッテリーのタイマーを取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> GetBatteryTimer()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetBatteryTimer));
            (Services.SerialPortService.CommandStatus, byte[]) res = await _serialPortService.SendCommandAsync(SendCommandClass.GetBatteryTimer, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = UtilClass.EncodeBytesToString(res.Item2);

                // 先頭10桁を切り出し
                string result = UtilClass.ConvertOptionValue(responseValue, true);

                // Needs 8 characters. Characters 0–1 are the lock flag, 4–7 hold the hours, and
                // 2–3 are not read.
                if (result.Length >= 4 + 4)
                {

                    // The hours are taken with characters 6–7 before 4–5. Example: result
                    // "01003000" gives "00" + "30" = "0030", which is 48 hours, with lock "01".
                    string time = result.Substring(6, 2) + result.Substring(4, 2);
                    _singletonData.BatteryTimerValueProperty = UtilClass.Convert16xTo10x(time).ToString();
                    _singletonData.BatteryTimerLockPropertyProperty = result.Substring(0, 2);

                    OutputLogsModel.DebugLog("タイマー(残り時間): " + _singletonData.BatteryTimerValueProperty);
                    OutputLogsModel.DebugLog("タイマー(ロック): " + _singletonData.BatteryTimerLockPropertyProperty);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// バッテリーのモデル名を取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> GetBatteryModelName()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetBatteryModelName));
            (Services.SerialPortService.CommandStatus, byte[]) res = await _serialPortService.SendCommandAsync(SendCommandClass.GetBatteryModelName, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = UtilClass.EncodeBytesToString(res.Item2);

                // アルファベットに変換
                // 先頭56桁を切り出し
                string result = UtilClass.ConvertOptionEncodeValue(responseValue, true);

                // The trimmed name also sets IsXgtAdaptorProperty, which the later reads branch
                // on.
                _singletonData.BatteryModelNameProperty = result.Trim();

                OutputLogsModel.DebugLog("バッテリーモデル名: " + _singletonData.BatteryModelNameProperty);

                // XGTアダプタか判定する
                _singletonData.IsXgtAdaptorProperty = UtilClass.IsXgtAdaptor(_singletonData.BatteryModelNameProperty);

                return true;
            }
            return false;
        }

        /// <summary>
        /// 機器モデル名を取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> GetToolModelName()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetToolModelName));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetToolModelName, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = res.Item2;

                // アルファベットに変換
                // 先頭56桁を切り出し
                if (responseValue.Length >= 14 + 28)
                {
                    // Only a reply of at least 42 characters updates the name and the
                    // series/big-memo flags. A shorter OK reply keeps the old values and still
                    // succeeds. SetModelName reworks the reply and returns both flags by ref.
                    bool IsSeries = false;
                    bool IsBigMemo = false;
                    string changeToModelResponse = UtilClass.SetModelName(responseValue, ref IsSeries, ref IsBigMemo);

                    string result = UtilClass.ConvertOptionEncodeValue(changeToModelResponse, true);
                    _singletonData.ToolModelNameProperty = result.Trim();

                    _singletonData.IsToolModelSeriesProperty = IsSeries;
                    _singletonData.IsToolModelBigMemoProperty = IsBigMemo;
                }

                OutputLogsModel.DebugLog("工具モデル名: " + _singletonData.ToolModelNameProperty);
                OutputLogsModel.DebugLog($"工具モデルシリーズ: {_singletonData.IsToolModelSeriesProperty}");

                return true;
            }
            return false;
        }

        /// <summary>
        /// バッテリ所有者名を登録するメソッドです。
        /// </summary>
        /// <param name="ownerName">所有者名</param>
        /// <returns>登録成功可否</returns>
        public async Task<bool> WriteBatteryOwnerName(string ownerName)
        {
            // Three steps in order: collate the stored battery C-PIN, write the name, then read it
            // back into BatteryOwnerNameProperty. The first failure returns false and skips the
            // rest.
            bool isCollateBatteryPin = false;
            bool isWriteBatteryPinData = false;

            // BPIN-C確認（一致確認）
            isCollateBatteryPin = await CollateBatteryCPin(_singletonData.BatteryCPinVaueProperty);
            if (isCollateBatteryPin == false)
            {
                return false;
            }

            // BPIN-C参照（所有者名を書込）
            if (ownerName == UtilClass.GetResourcesString("OwnerNameNoSetting"))
            {
                // The "not set" resource text is written as an empty name, so that placeholder is
                // not stored on the device.
                isWriteBatteryPinData = await WriteBatteryOwnerNameData(string.Empty);
            }
            else
            {
                isWriteBatteryPinData = await WriteBatteryOwnerNameData(ownerName);
            }

            if (isWriteBatteryPinData == false)
            {
                return false;
            }

            // BPIN-O取得
            bool isReadBatteryPinData = await ReadBatteryOwnerName();
            if (isReadBatteryPinData == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// バッテリ所有者名を登録するメソッドです。(データ)
        /// </summary>
        /// <param name="ownerName">所有者名</param>
        /// <returns>登録成功可否</returns>
        private async Task<bool> WriteBatteryOwnerNameData(string ownerName)
        {
            // 文字列をbyteに変換し送信
            byte[] option = _serialPortService.ConvertOptionDataForPost(ownerName, 10, true);

            // byteをList<byte>に変換
            List<byte> listData = new List<byte>();
            // ConvertOptionDataForPost turns the name into an option of length 10. The bytes are
            // copied unchanged into the list that is posted.
            for (int i = 0; i < option.Length; i++)
            {
                listData.Add(option[i]);
            }

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.PostBatteryOwnerName));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostBatteryOwnerName, listData.ToArray(), DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// バッテリCPINを照合するメソッドです（工具/アダプタを経由せず取得した値を直接照合）
        /// </summary>
        /// <param name="pin">照合対象C-PIN</param>
        /// <returns>照合成功可否</returns>
        public async Task<bool> CollateBatteryCPin(string pin)
        {
            List<byte> listData = new List<byte>();
            byte pinByte = 0;
            // Same two-byte encoding as PostPin: the decimal PIN text becomes four hex digits,
            // sent high byte then low byte. This call uses the send timeout.
            string pin16 = UtilClass.Convertx16toPin(pin);

            pinByte = Convert.ToByte(UtilClass.Convert16xTo10x(pin16.Substring(0, 2)));
            listData.Add(pinByte);

            pinByte = Convert.ToByte((UtilClass.Convert16xTo10x(pin16.Substring(2, 2))));
            listData.Add(pinByte);

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.PostCollateBatteryCPin));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostCollateBatteryCPin, listData.ToArray(), DefineClass.SendTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// バッテリ所有者名を取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> ReadBatteryOwnerName()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetBatteryOwnerName));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetBatteryOwnerName, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = res.Item2;

                // Every split piece is joined back into one hex string and decoded by
                // Convert16ToShiftJIs. A reply that cannot be split fails.
                string[] target = UtilClass.GetSplitOption(responseValue, true);
                if (target == null) { return false; }

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < target.Length; i++)
                {
                    sb.Append(target[i]);
                }

                string ownername = UtilClass.Convert16ToShiftJIs(sb.ToString());
                _singletonData.BatteryOwnerNameProperty = ownername;
                OutputLogsModel.DebugLog("所有者名(バッテリ): " + ownername);

                return true;
            }
            return false;
        }

        /// <summary>
        /// プロダクトを照合するメソッド
        /// バッテリ認証していない状態で、工具/アダプタ経由して原単位照合するメソッド
        /// </summary>
        /// <param name="pin">照合対象C-PIN</param>
        /// <returns>照合成功可否</returns>
        public async Task<bool> CollateProductPin(string pin)
        {
            List<byte> listData = new List<byte>();
            byte pinByte = 0;
            // Same bytes as CollateBatteryCPin, sent with the product collate command.
            // WriteToolOwnerName calls it before every write.
            string pin16 = UtilClass.Convertx16toPin(pin);

            pinByte = Convert.ToByte(UtilClass.Convert16xTo10x(pin16.Substring(0, 2)));
            listData.Add(pinByte);

            pinByte = Convert.ToByte((UtilClass.Convert16xTo10x(pin16.Substring(2, 2))));
            listData.Add(pinByte);

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.PostCollateProductPin));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostCollateProductPin, listData.ToArray(), DefineClass.SendTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 工具のPINを登録するメソッドです。
        /// </summary>
        /// <param name="pin">登録するPIN</param>
        /// <returns>登録成功可否</returns>
        public async Task<bool> WriteProductPin(string pin)
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.PostProductPin));
            // Logs the command name, then PostPin sends the two PIN bytes.
            return await PostPin(SendCommandClass.PostProductPin, pin);
        }

        /// <summary>
        /// バッテリのC-PINを登録するメソッドです。
        /// </summary>
        /// <param name="pin">登録するPIN</param>
        /// <returns>登録成功可否</returns>
        public async Task<bool> WriteBatteryCPin(string pin)
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.PostBatteryCPin));
            // Same as WriteProductPin but with the battery C-PIN command, so both PINs share one
            // byte layout.
            return await PostPin(SendCommandClass.PostBatteryCPin, pin);
        }

        /// <summary>
        /// PINを送信するメソッドです。
        /// </summary>
        /// <param name="baseCommand">送信コマンド</param>
        /// <param name="pin">登録するPIN</param>
        /// <returns>登録成功可否</returns>
        private async Task<bool> PostPin(string baseCommand, string pin)
        {
            List<byte> listData = new List<byte>();
            byte pinByte = 0;
            // The same two bytes as the collate helpers send, high byte first, so the C-PIN read
            // gives the PIN back: "1234" is 0x04D2, sent as 04 D2.
            string pin16 = UtilClass.Convertx16toPin(pin);

            pinByte = Convert.ToByte(UtilClass.Convert16xTo10x(pin16.Substring(0, 2)));
            listData.Add(pinByte);

            pinByte = Convert.ToByte(UtilClass.Convert16xTo10x(pin16.Substring(2, 2)));
            listData.Add(pinByte);

            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.PostSendCommandAsync(baseCommand, listData.ToArray(), DefineClass.SendTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// バッテリのタイマー(残り時間)を登録するメソッドです。
        /// </summary>
        /// <param name="hours">残り時間(時間)。解除は0</param>
        /// <returns>登録成功可否</returns>
        public async Task<bool> WriteBatteryTimer(int hours)
        {
            List<byte> listData = new List<byte>();
            // GetBatteryTimer takes the hours from the first two bytes of the data, high byte first:
            // 48 hours is 0x0030, sent as 00 30.
            string hours16 = UtilClass.Convertx16toNumber(hours.ToString(), 4);

            // Zero hours, used to release the timer, sends 00 00.
            listData.Add(Convert.ToByte(UtilClass.Convert16xTo10x(hours16.Substring(0, 2))));
            listData.Add(Convert.ToByte(UtilClass.Convert16xTo10x(hours16.Substring(2, 2))));

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.PostBatteryTimer));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostBatteryTimer, listData.ToArray(), DefineClass.SendTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// PINを登録する対象機器をアダプタに登録するメソッドです。
        /// </summary>
        /// <param name="isProduct">本体が対象か</param>
        /// <param name="isBattery">バッテリが対象か</param>
        /// <returns>登録成功可否</returns>
        public async Task<bool> WriteSubjectMachine(bool isProduct, bool isBattery)
        {
            List<byte> listData = new List<byte>();
            // The code GetConnectMachine decodes: "00", then 1 for the battery, then the tool digit of
            // the connected machine for the product, e.g. "0012" for tool B and battery. That read
            // reverses the two bytes, so they are sent as 12 00.
            string machine = "00" + (isBattery ? "1" : "0") + (isProduct ? _singletonData.ConnectMachineProperty.Substring(3, 1) : "0");

            // Example: product only with ConnectMachineProperty "0011" builds "0001", sent as 01
            // 00. Battery only builds "0010", sent as 10 00.
            listData.Add(Convert.ToByte(UtilClass.Convert16xTo10x(machine.Substring(2, 2))));
            listData.Add(Convert.ToByte(UtilClass.Convert16xTo10x(machine.Substring(0, 2))));

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.PostSubjectMachine));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostSubjectMachine, listData.ToArray(), DefineClass.SendTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// PINで使う機能をアダプタに登録するメソッドです。
        /// </summary>
        /// <param name="isVerification">確認機能を使うか</param>
        /// <param name="isBatteryTimer">タイマー機能を使うか</param>
        /// <returns>登録成功可否</returns>
        public async Task<bool> WriteSubjectFunction(bool isVerification, bool isBatteryTimer)
        {
            List<byte> listData = new List<byte>();
            // Laid out like the battery PIN flag: bit 6 verification (IsBatteryCpinFlag) and bit 5
            // timer (IsBatteryTpinFlag), each 0 when the function is used, e.g. 0x20 for
            // verification alone.
            byte functionByte = 0;
            if (!isVerification) functionByte |= 0x40;
            if (!isBatteryTimer) functionByte |= 0x20;
            // Both functions used gives 0x00; neither gives 0x60.
            listData.Add(functionByte);

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.PostSubjectFunction));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostSubjectFunction, listData.ToArray(), DefineClass.SendTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 機器所有者名を登録するメソッドです。
        /// </summary>
        /// <param name="ownerName">所有者名</param>
        /// <returns>登録成功可否</returns>
        public async Task<bool> WriteToolOwnerName(string ownerName)
        {
            // Mirrors WriteBatteryOwnerName with the tool commands: collate ToolCPinVaueProperty,
            // write the name, then read it back into ToolOwnerNameProperty.
            bool isCollateProductPin = false;
            bool isWriteProductPinData = false;

            // 機器PIN確認（照合）
            isCollateProductPin = await CollateProductPin(_singletonData.ToolCPinVaueProperty);
            if (isCollateProductPin == false)
            {
                return false;
            }

            // 機器PIN参照（書込）
            if (ownerName == UtilClass.GetResourcesString("OwnerNameNoSetting"))
            {
                // As for the battery, the "not set" resource text is written as an empty name.
                isWriteProductPinData = await WriteToolOwnerNameData(string.Empty);
            }
            else
            {
                isWriteProductPinData = await WriteToolOwnerNameData(ownerName);
            }
            if (isWriteProductPinData == false)
            {
                return false;
            }

            // 機器PIN参照（読込）
            bool isReadToolPinData = await ReadToolOwnerName();
            if (isReadToolPinData == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 機器所有者名を登録するメソッドです。(データ)
        /// </summary>
        /// <param name="ownerName">所有者名</param>
        /// <returns>登録成功可否</returns>
        private async Task<bool> WriteToolOwnerNameData(string ownerName)
        {
            // 文字列をbyteに変換し送信
            byte[] option = _serialPortService.ConvertOptionDataForPost(ownerName, 10, true);

            // byteをList<byte>に変換
            List<byte> listData = new List<byte>();
            // Same length-10 conversion as the battery owner name.
            for (int i = 0; i < option.Length; i++)
            {
                listData.Add(option[i]);
            }

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.PostToolOwnerName));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostToolOwnerName, listData.ToArray(), DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 機器所有者名を取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> ReadToolOwnerName()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetToolOwnerName));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetToolOwnerName, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = res.Item2;

                // Decoded as in ReadBatteryOwnerName. GetInitDataAsync checks the resulting
                // ToolOwnerNameProperty against the C-PIN.
                string[] target = UtilClass.GetSplitOption(responseValue, true);
                if (target == null) { return false; }

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < target.Length; i++)
                {
                    sb.Append(target[i]);
                }

                string ownername = UtilClass.Convert16ToShiftJIs(sb.ToString());
                _singletonData.ToolOwnerNameProperty = ownername;
                OutputLogsModel.DebugLog("所有者名(工具): " + ownername);

                return true;
            }
            return false;
        }

        /// <summary>
        /// メモ小1を取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> ReadToolSmallMemo1()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetToolSmallMemo1));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetToolSmallMemo1, DefineClass.SendTimeoutMilliseconds);
            // Only the status is used; the reply content is dropped.
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// メモ小2を取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> ReadToolSmallMemo2()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetToolSmallMemo2));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetToolSmallMemo2, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = res.Item2;

                string[] target = UtilClass.GetSplitOption(responseValue, true);
                // At least 28 pieces are required, because pieces 24–27 hold the PIN area.
                if (target == null || target.Length < 28) { return false; }
                _memoToolB = string.Empty;

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < target.Length; i++)
                {
                    // All pieces except the last four form the memo text kept in _memoToolB for
                    // InitPinAreaOfControllerB. Example: with 28 pieces, pieces 0–23 become the
                    // memo.
                    if (i < target.Length - 4)
                    {
                        sb.Append(target[i]);
                    }
                }

                _memoToolB = UtilClass.Convert16ToShiftJIs(sb.ToString());
                // Four FF pieces only set the flag, and the PIN properties keep their earlier
                // values.
                if (target[24].Equals("FF") && target[25].Equals("FF") && target[26].Equals("FF") && target[27].Equals("FF"))
                {
                    _isPinAreaOfToolBAllF = true;
                }
                else
                {
                    // Otherwise piece 25 is the flag and pieces 26–27 the PIN, high piece first.
                    // Example: "04" + "D2" gives 1234.
                    string pin = target[26] + target[27];
                    _singletonData.ToolCPinVaueProperty = UtilClass.ConvertLeftZeroPadding(4, UtilClass.Convert16xTo10x(pin).ToString());
                    _singletonData.ToolCPinFlagProperty = target[25];

                    OutputLogsModel.DebugLog("メモ小:機器C-PIN(値): " + _singletonData.ToolCPinVaueProperty);
                    OutputLogsModel.DebugLog("メモ小:機器PINフラグ: " + _singletonData.ToolCPinFlagProperty);
                }
                OutputLogsModel.DebugLog($"コントローラB PIN関連領域がすべて0xFF : {_isPinAreaOfToolBAllF}");
                return true;
            }
            return false;
        }

        /// <summary>
        /// メモ小1を登録するメソッドです。
        /// </summary>
        /// <param name="optionTextByte">任意テキスト</param>
        /// <returns>登録成功可否</returns>
        private async Task<bool> WriteToolSmallMemo1(byte[] optionTextByte)
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.PostToolSmallMemo1));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostToolSmallMemo1, optionTextByte, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// メモ小2を登録するメソッドです。
        /// </summary>
        /// <param name="optionTextByte">任意テキスト</param>
        /// <returns>登録成功可否</returns>
        private async Task<bool> WriteToolSmallMemo2(byte[] optionTextByte)
        {
            // Posts the bytes exactly as given. InitPinAreaOfControllerB builds them as zero PIN
            // bytes followed by the memo.
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.PostToolSmallMemo2));
            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostToolSmallMemo2, optionTextByte, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// アダプタのモデル名を取得するメソッドです。
        /// </summary>
        /// <returns>取得成功可否</returns>
        private async Task<bool> GetAdapterModelName()
        {
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, nameof(SendCommandClass.GetAdapterModelName));
            (Services.SerialPortService.CommandStatus, byte[]) res = await _serialPortService.SendCommandAsync(SendCommandClass.GetAdapterModelName, DefineClass.ReceivedTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                string responseValue = UtilClass.EncodeBytesToString(res.Item2);

                // アルファベットに変換
                // 先頭56桁を切り出し
                string result = UtilClass.ConvertOptionEncodeValue(responseValue, true);
                // Trimmed like the battery model name. GetInitDataAsync treats a successful read
                // as the sign of a plain adapter.
                _singletonData.AdapterModelNameProperty = result.Trim();

                OutputLogsModel.DebugLog("アダプタモデル名: " + _singletonData.AdapterModelNameProperty);

                return true;
            }
            return false;
        }

        /// <summary>
        /// 接続情報をセットするメソッドです。
        /// </summary>
        private void SetConnectStatus()
        {
            // Builds the header text: the loading title, a full-width space, then for each type
            // the product and battery models, only the battery model (in Interlocking), or the
            // adapter model. None leaves just the title and the space.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(UtilClass.GetResourcesString("ConnectLoadingTitle"));
            strBuilder.Append("　");

            switch (_singletonData.ConnectMachineTypeProperty)
            {
                case ConnectMachineType.ToolA_Adapter_Battery:
                    strBuilder.AppendFormat("{0}：{1}", UtilClass.GetResourcesString("CommonProduct"), _singletonData.ToolModelNameProperty);
                    // The series label goes between the tool model and the battery part when
                    // IsToolModelSeriesProperty is true.
                    if (_singletonData.IsToolModelSeriesProperty == true) strBuilder.AppendFormat(" {0} ", UtilClass.GetResourcesString("CommonSeries"));
                    strBuilder.AppendFormat(" / {0}：{1}", UtilClass.GetResourcesString("CommonBattery"), _singletonData.BatteryModelNameProperty);
                    break;

                case ConnectMachineType.ToolB_Adapter_Battery:
                case ConnectMachineType.Adapter_Battery:
                    if (_singletonData.OpModeTypeProperty == OpModeType.Interlocking)
                    {
                        strBuilder.AppendFormat("{0}：{1}", UtilClass.GetResourcesString("CommonBattery"), _singletonData.BatteryModelNameProperty);
                    }
                    break;

                case ConnectMachineType.ToolA_Adapter:
                case ConnectMachineType.ToolB_Adapter:
                case ConnectMachineType.Adapter:
                    strBuilder.AppendFormat("{0}：{1}", UtilClass.GetResourcesString("CommonAdapter"), _singletonData.AdapterModelNameProperty);
                    break;

                default:
                    break;
            }
            ContextConnectMenuHeaderTitle = strBuilder.ToString();
        }

        /// <summary>
        /// メニューを有効化するメソッドです。
        /// </summary>
        public void SetEnableMenu()
        {
            // The target view starts as TheftDeterrence; the adapter-only case and a still usable
            // current view can change it.
            string navigateView = string.Empty;

            //メニューを初期化
            _windowXaml.MenuTheftDeterrencePanel.IsEnabled = false;
            // History, Memo and settings start enabled. Theft deterrence is disabled here and
            // re-enabled below, so it ends enabled unless the adapter-only case applies.
            _windowXaml.MenuHistoryePanel.IsEnabled = true;
            _windowXaml.MenuMemoPanel.IsEnabled = true;
            _windowXaml.MenuSettingModePanel.IsEnabled = true;

            // ボタンとパネルを可視化
            _windowXaml.MenuTheftDeterrencePanel.Visibility = Visibility.Hidden;
            _windowXaml.MenuTheftDeterrenceToggleButton.Visibility = Visibility.Hidden;

            _windowXaml.MenuTheftDeterrencePanel.Visibility = Visibility.Visible;
            _windowXaml.MenuTheftDeterrenceToggleButton.Visibility = Visibility.Visible;

            _windowXaml.MenuTheftDeterrencePanel.IsEnabled = true;
            // 画面情報格納
            navigateView = "TheftDeterrence";

            // XGTアダプタの場合は履歴機能は使用不可にする
            if (_singletonData.IsXgtAdaptorProperty == true && _singletonData.ConnectMachineTypeProperty != ConnectMachineType.None)
            {
                // The history panel is turned off when IsXgtAdaptorProperty is set and the machine
                // type is anything but None.
                _windowXaml.MenuHistoryePanel.IsEnabled = false;
            }

            // アダプタのみの場合、メモ機能、履歴、盗難防止は使えないように
            if (_singletonData.ConnectMachineTypeProperty == ConnectMachineType.Adapter)
            {
                // Adapter only leaves just settings enabled and targets SettingModel.
                _windowXaml.MenuTheftDeterrencePanel.IsEnabled = false;
                _windowXaml.MenuHistoryePanel.IsEnabled = false;
                _windowXaml.MenuMemoPanel.IsEnabled = false;
                navigateView = "SettingModel";
            }

            // Without NeedNavigateChange the panels are updated but the shown content stays.
            if (WindowClass.NeedNavigateChange == false)
            {
                return;
            }
            
            // 現在表示している画面が存在し使用可能の場合は、更新しない
            if (_currentMenu != string.Empty)
            {
                // The current view is kept unless it is one of the three panels that is now
                // disabled. Example: History is shown and the history panel is now off, so the
                // target stays TheftDeterrence, or SettingModel for adapter only.
                if((!_currentMenu.Equals("TheftDeterrence") || _windowXaml.MenuTheftDeterrencePanel.IsEnabled)
                    && (!_currentMenu.Equals("History") || _windowXaml.MenuHistoryePanel.IsEnabled)
                    && (!_currentMenu.Equals("Memo") || _windowXaml.MenuMemoPanel.IsEnabled))
                {
                    navigateView = _currentMenu;
                }
            }
            
            //初期化してナビゲートする
            _currentMenu = string.Empty;
            // _currentMenu was cleared first, so Navigate_SelectionChanged does not read the
            // target as a re-selection. In a single mode this can open the confirmation dialog.
            Navigate_SelectionChanged(navigateView);
        }

        /// <summary>
        /// 接続エラー時に表示するメソッドです。
        /// </summary>
        private void ShowErrorConnect()
        {
            Window Window = null;
            // Generic communication alert. Closing it runs AlertCancelEvent, which leaves the app
            // disconnected.
            var vlm = _app.GetViewModelAndWindow<AlertDialogWindowViewModel>(new AlertDialogWindowViewModel(), ref Window, "AlertDialogMain");
            _alertDialogXaml = (Views.AlertDialogWindow)Window;
            vlm.TitleText = UtilClass.GetResourcesString("ErrorCodeComTitle");
            vlm.ExplainText = UtilClass.GetResourcesString("ErrorCodeComExplain");
            vlm.CancelEvent += new AlertDialogWindowViewModel.CancelEventHandler(AlertCancelEvent);

            OverlayVisibility = Visibility.Visible;
            _app.ShowDialogWindow(Window);
        }

        /// <summary>
        /// 工具情報を表示するメソッドです。
        /// </summary>
        /// <param name="x">パラメーター</param>
        private void ShowToolInfo(object x)
        {
            // IsDefault marks the selected tab. ExportCSV reads ToolInfoTabButton.IsDefault to
            // choose tool or battery output.
            _windowXaml.ToolInfoTabButton.IsDefault = true;
            _windowXaml.BatteryInfoTabButton.IsDefault = false;

            var contents = _windowXaml.ContentsBodyArea.Content;
            HistoryUserControl history = null;
            // The panels switch only when History is the shown content; otherwise only the tab
            // markers change.
            if (contents is HistoryUserControl)
            {
                history = (HistoryUserControl)_windowXaml.ContentsBodyArea.Content;
                history.ToolInfoPanel.Visibility = Visibility.Visible;
                history.BatteryInfoPanel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// バッテリ情報を表示するメソッドです。
        /// </summary>
        /// <param name="x">パラメーター</param>
        private void ShowBatteryInfo(object x)
        {
            _windowXaml.ToolInfoTabButton.IsDefault = false;
            _windowXaml.BatteryInfoTabButton.IsDefault = true;

            var contents = _windowXaml.ContentsBodyArea.Content;
            HistoryUserControl history = null;
            if (contents is HistoryUserControl)
            {
                history = (HistoryUserControl)_windowXaml.ContentsBodyArea.Content;
                history.ToolInfoPanel.Visibility = Visibility.Hidden;
                history.BatteryInfoPanel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 履歴のリロード時の実行メソッドです。
        /// </summary>
        /// <param name="x">Windowオブジェクト</param>
        private async void ExecuteReloadHistoryCommand(object x)
        {
            // Sets the flag that ReGetDataAsync reads to reset cached data while keeping
            // authentication and op mode, then rebuilds menus and navigation through
            // SetEnableMenu.
            WindowClass.IsReloadingInProgress = true;
            SetEnableMenu();
        }

        /// <summary>
        /// App動作モード情報を表示するメソッドです。
        /// </summary>
        /// <param name="x">パラメーター</param>
        private void ShowAppModeInfo(object x)
        {
            // IsDefault again marks the chosen tab, the same marker NavigateChange sets from the
            // op mode when settings open.
            _windowXaml.AppModeInfoTabButton.IsDefault = true;
            _windowXaml.SingleModeInfoTabButton.IsDefault = false;

            var contents = _windowXaml.ContentsBodyArea.Content;
            SettingModelUserControl settingMode = null;
            if (contents is SettingModelUserControl)
            {
                settingMode = (SettingModelUserControl)_windowXaml.ContentsBodyArea.Content;
                settingMode.AppModeContents.Visibility = Visibility.Visible;
                settingMode.SingleModeContents.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Single動作モード情報を表示するメソッドです。
        /// </summary>
        /// <param name="x">パラメーター</param>
        private void ShowSingleModeInfo(object x)
        {
            _windowXaml.AppModeInfoTabButton.IsDefault = false;
            _windowXaml.SingleModeInfoTabButton.IsDefault = true;

            var contents = _windowXaml.ContentsBodyArea.Content;
            SettingModelUserControl settingMode = null;
            if (contents is SettingModelUserControl)
            {
                settingMode = (SettingModelUserControl)_windowXaml.ContentsBodyArea.Content;
                settingMode.AppModeContents.Visibility = Visibility.Hidden;
                settingMode.SingleModeContents.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 動作モードを連動モードに書き込み、機器情報を再取得するメソッドです。
        /// </summary>
        private async Task WriteAppMode()
        {
            Window window = null;
            // The progress window's cancel handler, ProgressbarCancelEvent, only clears the main
            // overlay. This method does not check for cancel.
            var vlm = _app.GetViewModelAndWindow<ProgressbarDialogWindowViewModel>(new ProgressbarDialogWindowViewModel(), ref window, "StatusMain");

            _progressbarDialogXaml = (Views.ProgressbarDialogWindow)window;
            vlm.TitleText = UtilClass.GetResourcesString("StatusDialog001Title");
            vlm.ExplainText = UtilClass.GetResourcesString("StatusDialog001Explain");
            vlm.CancelEvent += new ProgressbarDialogWindowViewModel.CancelEventHandler(ProgressbarCancelEvent);
            _app.ShowWindow(_progressbarDialogXaml);

            bool isWriteOpMode = false;
            vlm.ProgressValue += 20;
            // Writes mode byte 00, Interlocking. On failure the progress window closes and nothing
            // else is shown.
            isWriteOpMode = await WriteOpMode(OpModeType.Interlocking);
            if (isWriteOpMode == false)
            {
                vlm.IsCancel = true;
                _progressbarDialogXaml.Close();
                return;
            }

            vlm.ProgressValue += 20;
            // The local mode is set without reading it back, because ReGetDataAsync does not call
            // GetOpMode and branches on this value.
            _singletonData.OpModeTypeProperty = OpModeType.Interlocking;

            // 再接続
            vlm.ProgressValue += 20;
            bool isReGetData = await ReGetDataAsync();
            // A failed re-read closes the progress window without the completion alert, as a
            // failed write does.
            if (isReGetData == false)
            {
                vlm.IsCancel = true;
                _progressbarDialogXaml.Close();
                return;
            }

            vlm.ProgressValue += 20;
            // The steps add 80 in total, then the bar is set straight to 100.
            vlm.ProgressValue = 100;
            vlm.IsCancel = false;
            _progressbarDialogXaml.Close();

            Window AlertWindow = null;
            AlertDialogWindowViewModel vm = _app.GetViewModelAndWindow<AlertDialogWindowViewModel>(new AlertDialogWindowViewModel(), ref AlertWindow, "AlertDialogMain");
            _alertDialogXaml = (Views.AlertDialogWindow)AlertWindow;
            vm.TitleText = UtilClass.GetResourcesString("CommonComplete");
            vm.ExplainText = UtilClass.GetResourcesString("AlertDialog008Explain");
            // Closing the completion alert runs DialogOkEvent_NavigateChange, which opens the menu
            // that triggered the confirmation.
            vm.CancelEvent += new AlertDialogWindowViewModel.CancelEventHandler(DialogOkEvent_NavigateChange);
            OverlayVisibility = Visibility.Visible;
            _app.ShowWindow(_alertDialogXaml);
            
        }

        // 設定画面にある、内部のイベントを取得
        // 進捗バーのダイアログ画面から『×』押される
        public void ProgressbarCancelEvent(object sender)
        {
            WindowClass.SetMainOverlayVisibility(false);
        }

        // 設定画面にある、内部のイベントを取得
        // メッセージダイアログ画面から『×』押される
        public void DialogOkEvent(object sender)
        {
            WindowClass.SetMainOverlayVisibility(false);
        }

        // 設定画面にある、内部のイベントを取得
        // 完了メッセージダイアログ画面から『×』押される
        public void DialogOkEvent_NavigateChange(object sender)
        {
            // _selectMenuParameter still holds the menu chosen before the confirmation.
            // NavigateChange is called directly, so CheckSingleModeMenu is not asked again.
            NavigateChange(_selectMenuParameter);
            // OKを押したとき、メモ機能と盗難防止機能はカーソルを元に戻す
            if (_selectMenuParameter.Equals("Memo") || _selectMenuParameter.Equals("TheftDeterrence"))
                WindowClass.SetMainOverlayVisibility(false);
        }

        /// <summary>
        /// 機器アドレス再取得メソッドです。
        /// <para>機器の接続状態を判定するために呼び出しています</para>
        /// <para>再読み込みでも使用しているため、メモリを初期化する記載を追加しています</para>
        /// </summary>
        /// <returns>取得成功可否</returns>
        public async Task<bool> ReGetDataAsync()
        {
            bool IsConnectMachine = false;
            bool IsMpuVersion = false;
            bool IsBatteryPin = false;
            bool IsBatteryCPin = false;
            bool IsToolCPin = false;
            bool IsBatteryTimer = false;
            bool IsBatteryOwnerName = false;
            bool IsBatteryModelName = false;
            bool IsToolModelName = false;
            bool IsToolOwnerName = false;
            bool IsAdapterModelName = false;

            // データ初期化
            // 再読み込みかどうかを確認する
            if (WindowClass.IsReloadingInProgress)
            {
                OutputLogsModel.DebugLog("再読み込み : 機器データ初期化");

                // 認証状況保持
                bool IsAuthenticatedPropertyPrevious = _singletonData.IsAuthenticatedProperty;

                // 動作モード状況保持
                string OpModePropertyPrevious = _singletonData.OpModeProperty;
                // Authentication and both op-mode fields are saved around InitializePropertyData,
                // because this method reads neither of them and branches on OpModeTypeProperty.
                OpModeType OpModeTypePropertyPrevious = _singletonData.OpModeTypeProperty;

                // データ初期化
                _singletonData.InitializePropertyData();

                // データ書き戻し
                _singletonData.IsAuthenticatedProperty = IsAuthenticatedPropertyPrevious;
                _singletonData.OpModeProperty = OpModePropertyPrevious;
                _singletonData.OpModeTypeProperty = OpModeTypePropertyPrevious;
            }

            // 接続機器取得
            IsConnectMachine = await GetConnectMachine();
            if (!IsConnectMachine)
            {
                return false;
            }
            // ProceedProgressbar(false) advances the shared progress bar after each successful
            // read. The sequence otherwise follows GetInitDataAsync, without a loading window or
            // cancel checks.
            WindowClass.ProceedProgressbar(false);

            IsMpuVersion = await GetMpuVersion();
            if (!IsMpuVersion)
            {
                return false;
            }
            WindowClass.ProceedProgressbar(false);

            // 工具A/アダプタ/バッテリ接続時
            if (_singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.ToolA_Adapter_Battery)
            {

                IsBatteryModelName = await GetBatteryModelName();
                if (!IsBatteryModelName)
                {
                    return false;
                }
                WindowClass.ProceedProgressbar(false);

                if (_singletonData.OpModeTypeProperty == OpModeType.Interlocking)
                {
                    // バッテリー情報(バッテリPIN)取得
                    IsBatteryPin = await GetBatteryPin();
                    if (!IsBatteryPin)
                    {
                        return false;
                    }
                    WindowClass.ProceedProgressbar(false);

                    // バッテリー情報取得                 
                    if (_singletonData.IsXgtAdaptorProperty)
                    {
                        IsBatteryCPin = await GetBatteryCPinForXgtAdaptor();
                    }
                    else
                    {
                        IsBatteryCPin = await GetBatteryCPin();
                    }

                    if (!IsBatteryCPin)
                    {
                        return false;
                    }
                    WindowClass.ProceedProgressbar(false);

                    if (!_singletonData.IsXgtAdaptorProperty)
                    {
                        IsBatteryTimer = await GetBatteryTimer();
                        if (!IsBatteryTimer)
                        {
                            return false;
                        }

                        // BPINフラグ'▲=00（登録未実施）
                        if (UtilClass.IsBatteryCpinFlag(_singletonData.BatteryPinFlagProperty) == true)
                            IsBatteryOwnerName = await ReadBatteryOwnerName(); // BPINフラグ'▲=01（登録実施）
                        else IsBatteryOwnerName = await WriteBatteryOwnerName(string.Empty); // 空欄登録

                        // Unlike the first connect, a battery PIN flag that reports registration
                        // rereads the owner name, and one that does not writes an empty name.
                        if (!IsBatteryOwnerName)
                        {
                            return false;
                        }
                        WindowClass.ProceedProgressbar(false);
                    }

                    // 工具情報取得
                    IsToolModelName = await GetToolModelName();
                    if (!IsToolModelName)
                    {
                        return false;
                    }
                    WindowClass.ProceedProgressbar(false);
                }
                else
                {

                    // 工具情報（工具モデル名）取得
                    IsToolModelName = await GetToolModelName();
                    if (!IsToolModelName)
                    {
                        return false;
                    }
                    WindowClass.ProceedProgressbar(false);
                }
                IsToolCPin = await GetToolCPinSmallMemo2();
                if (!IsToolCPin)
                {
                    return false;
                }

                // Tool owner: a C-PIN of "0000" writes an empty name; any other value rereads it.
                if (!_singletonData.ToolCPinVaueProperty.Equals("0000")) IsToolOwnerName = await ReadToolOwnerName(); // 所有者名(工具)取得
                else IsToolOwnerName = await WriteToolOwnerName(string.Empty); // 空欄登録
                if (!IsToolOwnerName)
                {
                    return false;
                }
                WindowClass.ProceedProgressbar(false);
            }

            // 工具B/アダプタ/バッテリ接続時
            if (_singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.ToolB_Adapter_Battery)
            {
                IsBatteryModelName = await GetBatteryModelName();
                if (!IsBatteryModelName)
                {
                    return false;
                }
                WindowClass.ProceedProgressbar(false);


                if (_singletonData.OpModeTypeProperty == OpModeType.Interlocking)
                {
                    // バッテリー情報(バッテリPIN)取得
                    IsBatteryPin = await GetBatteryPin();
                    if (!IsBatteryPin)
                    {
                        return false;
                    }
                    WindowClass.ProceedProgressbar(false);

                    // バッテリー情報取得
                    if (_singletonData.IsXgtAdaptorProperty)
                    {
                        IsBatteryCPin = await GetBatteryCPinForXgtAdaptor();
                    }
                    else
                    {
                        IsBatteryCPin = await GetBatteryCPin();
                    }

                    if (!IsBatteryCPin)
                    {
                        return false;
                    }
                    WindowClass.ProceedProgressbar(false);

                    if (!_singletonData.IsXgtAdaptorProperty)
                    {
                        IsBatteryTimer = await GetBatteryTimer();
                        if (!IsBatteryTimer)
                        {
                            return false;
                        }

                        // BPINフラグ'▲=00（登録未実施）
                        if (UtilClass.IsBatteryCpinFlag(_singletonData.BatteryPinFlagProperty) == true)
                            IsBatteryOwnerName = await ReadBatteryOwnerName(); // BPINフラグ'▲=01（登録実施）
                        else IsBatteryOwnerName = await WriteBatteryOwnerName(string.Empty); // 空欄登録

                        if (!IsBatteryOwnerName)
                        {
                            return false;
                        }
                        WindowClass.ProceedProgressbar(false);
                    }
                }
                else
                {

                }
                // 工具情報（メモ小）取得
                IsToolCPin = await GetToolCPinSmallMemo2();
                if (!IsToolCPin)
                {
                    return false;
                }
                WindowClass.ProceedProgressbar(false);
            }

            // アダプタ/バッテリ接続時
            if (_singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.Adapter_Battery)
            {
                IsBatteryModelName = await GetBatteryModelName();
                if (!IsBatteryModelName)
                {
                    return false;
                }
                WindowClass.ProceedProgressbar(false);


                if (_singletonData.OpModeTypeProperty == OpModeType.Interlocking)
                {
                    // バッテリー情報(バッテリPIN)取得
                    IsBatteryPin = await GetBatteryPin();
                    if (!IsBatteryPin)
                    {
                        return false;
                    }
                    WindowClass.ProceedProgressbar(false);

                    // バッテリー情報取得
                    if (_singletonData.IsXgtAdaptorProperty)
                    {
                        IsBatteryCPin = await GetBatteryCPinForXgtAdaptor();
                    }
                    else
                    {
                        IsBatteryCPin = await GetBatteryCPin();
                    }

                    if (!IsBatteryCPin)
                    {
                        return false;
                    }
                    WindowClass.ProceedProgressbar(false);

                    if (!_singletonData.IsXgtAdaptorProperty)
                    {
                        IsBatteryTimer = await GetBatteryTimer();
                        if (!IsBatteryTimer)
                        {
                            return false;
                        }

                        // BPINフラグ'▲=00（登録未実施）
                        if (UtilClass.IsBatteryCpinFlag(_singletonData.BatteryPinFlagProperty) == true)
                            IsBatteryOwnerName = await ReadBatteryOwnerName(); // BPINフラグ'▲=01（登録実施）
                        else IsBatteryOwnerName = await WriteBatteryOwnerName(string.Empty); // 空欄登録

                        if (!IsBatteryOwnerName)
                        {
                            return false;
                        }
                        WindowClass.ProceedProgressbar(false);
                    }
                }
                else
                {
                }
            }

            // 工具A/アダプタ接続時
            // 工具B/アダプタ接続時
            if (_singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.ToolA_Adapter
            || _singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.ToolB_Adapter)
            {
                // アダプタ情報（アダプタモデル名）取得
                IsAdapterModelName = await GetAdapterModelName();
                if (!IsAdapterModelName)
                {
                    return false;
                }
                WindowClass.ProceedProgressbar(false);

                IsToolCPin = await GetToolCPinSmallMemo2();
                if (!IsToolCPin)
                {
                    return false;
                }
                WindowClass.ProceedProgressbar(false);
            }

            // アダプタ接続時
            if (_singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.None)
            {
                // For None the adapter model name is read. A failed read does not fail the method:
                // the type stays None and the method still returns true.
                IsAdapterModelName = await GetAdapterModelName();
                if (IsAdapterModelName == true)
                {
                    _singletonData.ConnectMachineTypeProperty = SingletonDataModel.ConnectMachineType.Adapter;
                    WindowClass.ProceedProgressbar(false);
                }
            }

            // Logo and header are refreshed from the reread data, as at the end of
            // GetInitDataAsync.
            ImageSource = UtilClass.GetMachineImageFileByConnectMachine(_singletonData.ConnectMachineTypeProperty, _singletonData.ToolModelNameProperty);

            // 接続機器をコンテキストメニューのヘッダーに表示(XGTアダプタは"PDC"と表示する)
            ContextConnectMenuHeaderTitle = UtilClass.SetConnectStatus(_singletonData.ConnectMachineTypeProperty, _singletonData.IsToolModelSeriesProperty,
                _singletonData.OpModeTypeProperty, _singletonData.ToolModelNameProperty, _singletonData.BatteryModelNameProperty, _singletonData.AdapterModelNameProperty);

            return true;
        }

        /// <summary>
        /// 動作モードを書込むメソッドです。
        /// </summary>
        /// <param name="opMode">OPモード</param>
        /// <returns>登録成功可否</returns>
        public async Task<bool> WriteOpMode(OpModeType opMode)
        {
            List<byte> listData = new List<byte>();
            byte modeByte = 0;

            // The mode bytes follow the codes GetOpMode decodes: Interlocking 00,
            // SingleNoParameters 01, SingleParameters 02. Any other type sends FF.
            switch (opMode)
            {
                case OpModeType.Interlocking:
                    modeByte = Convert.ToByte(UtilClass.Convert16xTo10x("00"));
                    break;
                case OpModeType.SingleNoParameters:
                    modeByte = Convert.ToByte(UtilClass.Convert16xTo10x("01"));
                    break;
                case OpModeType.SingleParameters:
                    modeByte = Convert.ToByte(UtilClass.Convert16xTo10x("02"));
                    break;
                default:
                    modeByte = Convert.ToByte(UtilClass.Convert16xTo10x("FF"));
                    break;
            }

            listData.Add(modeByte);

            (Services.SerialPortService.CommandStatus, string) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostOpModeType, listData.ToArray(), DefineClass.SendTimeoutMilliseconds);
            if (res.Item1 == Services.SerialPortService.CommandStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// エラーダイアログを表示するメソッドです。
        /// </summary>
        /// <param name="navigateStatus">ダイアログのパラメーター</param>
        public void ShowErrorDialog(string navigateStatus)
        {
            // ロード画面を削除する
            InterruptAndCloseLoadingDialog();

            // The loading window is closed first. The alert is created before the switch, so an
            // unknown status returns with a window that is not shown.
            Window Window = null;
            AlertDialogWindowViewModel vm = _app.GetViewModelAndWindow<AlertDialogWindowViewModel>(new AlertDialogWindowViewModel(), ref Window, "AlertDialogMain");

            switch (navigateStatus)
            {
                case "Disconnect":
                    // 機器切断
                    OutputLogsModel.DebugLog("例外発生のため機器切断");
                    // Disconnect resets data and closes the port now; closing the alert then runs
                    // AlertCancelEvent.
                    _singletonData.InitializePropertyData();
                    _serialPortService.Close();
                    ContextConnectMenuHeaderTitle = string.Empty;
                    vm.CancelEvent += new AlertDialogWindowViewModel.CancelEventHandler(AlertCancelEvent);
                    break;

                case "Reconnect":
                    // 機器再接続
                    OutputLogsModel.DebugLog("例外発生のため機器を再接続");
                    // Reconnect closes the port now and reconnects through DialogOk_ReconnectEvent
                    // when the alert is closed.
                    _serialPortService.Close();
                    vm.CancelEvent += new AlertDialogWindowViewModel.CancelEventHandler(DialogOk_ReconnectEvent);
                    break;

                case "None":
                    // 何もしない
                    OutputLogsModel.DebugLog("例外発生");
                    vm.CancelEvent += new AlertDialogWindowViewModel.CancelEventHandler(DialogOk_NoneEvent);
                    break;

                default:
                    Window = null;
                    vm = null;
                    return;
            }

            _alertDialogXaml = (Views.AlertDialogWindow)Window;
            // Resource keys are built from ErrorCode. Example: ErrorCode "12" looks up
            // "ErrorCode12Title" and "ErrorCode12Explain".
            vm.TitleText = UtilClass.GetResourcesString("ErrorCode" + ErrorCode + "Title");
            vm.ExplainText = UtilClass.GetResourcesString("ErrorCode" + ErrorCode + "Explain");

            OverlayVisibility = Visibility.Visible;
            _app.ShowWindow(_alertDialogXaml);
        }

        /// <summary>
        /// 通信エラーのメッセージを閉じる実行メソッドです。
        /// </summary>
        /// <param name="sender">アラートダイアログオブジェクト</param>
        public void DialogOk_NoneEvent(object sender)
        {
            // The loading window may already be closed, so it is closed only while still visible.
            if (_loadingXaml != null && _loadingXaml.IsVisible)
            {
                _loadingXaml.Close();
            }
            WindowClass.SetMainOverlayVisibility(false);
            Application.Current.MainWindow.Activate();

            // Clearing the code lets the next connection failure show the generic alert again.
            _errorCode = string.Empty;
        }

        /// <summary>
        /// 通信エラーのメッセージを閉じて再接続する実行メソッドです。
        /// </summary>
        /// <param name="sender">アラートダイアログオブジェクト</param>
        public void DialogOk_ReconnectEvent(object sender)
        {
            if (_loadingXaml != null && _loadingXaml.IsVisible)
            {
                _loadingXaml.Close();
            }
            WindowClass.SetMainOverlayVisibility(false);
            Application.Current.MainWindow.Activate();

            _errorCode = string.Empty;

            // 機器再接続
            try
            {
                // Same reconnect as the Reconnect case of the context menu, with the same
                // generic-alert fallback.
                _serialPortService.Close();
                ConnectProcess();
            }
            catch
            {
                if (_errorCode.Equals(string.Empty))
                {
                    //エラーコード指定なしの場合
                    ShowErrorConnect();
                }
            }
        }

        /// <summary>
        /// ロードダイアログを閉じつつ、メイン画面にフォーカスをあてるメソッドです。
        /// </summary>
        private void InterruptAndCloseLoadingDialog()
        {
            // The window is closed and the main window refocused only when the loading window
            // exists and is still visible.
            if (_loadingXaml != null && _loadingXaml.IsVisible)
            {
                _loadingXaml.Close();
                Application.Current.MainWindow.Activate();
            }

            //エラーコード指定なしの場合
            if (ErrorCode.Equals(string.Empty))
            {
                // With an ErrorCode pending the overlay stays, since ShowErrorDialog raises it
                // again for its own alert.
                OverlayVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 出力ボタン実施の実行メソッド
        /// </summary>
        private void ExportCSV()
        {
            // The export button is disabled while the save dialog is open and re-enabled on each
            // outcome below.
            _windowXaml.ExportButton.IsEnabled = false;
            DateTime now = UtilClass.GetNowDateTime();

            SaveFileDialog sfd = new SaveFileDialog();

            object view = _windowXaml.ContentsBodyArea.Content;
            HistoryUserControl history = null;
            string SaveText = "";

            sfd.Filter = UtilClass.GetResourcesString("HistoryExportSetting");

            // Text is built only when History is the shown content. Otherwise SaveText stays empty
            // and saving writes an empty file.
            if (view is HistoryUserControl)
            {
                history = (HistoryUserControl)_windowXaml.ContentsBodyArea.Content;

                // The tool tab, marked by ToolInfoTabButton.IsDefault, gives eight label,value
                // lines; any other state exports the battery tab.
                if (_windowXaml.ToolInfoTabButton.IsDefault)
                {
                    // File names carry a 14-digit yyyyMMddHHmmss stamp after "tool_" or
                    // "battery_".
                    sfd.FileName = "tool_" + now.ToString("yyyyMMddHHmmss");

                    SaveText += UtilClass.GetResourcesString("HistoryAttributeAFTOperation") + "," + history.ToolOperationInfo_AFTCount.Text + "\r\n";
                    SaveText += UtilClass.GetResourcesString("HistoryAttributeOperationTime") + "," + history.ToolOperationInfo_DriveTime.Text + "\r\n";
                    SaveText += UtilClass.GetResourcesString("HistoryAttributeNumberOfOperation") + "," + history.ToolOperationInfo_DriveCount.Text + "\r\n";
                    SaveText += UtilClass.GetResourcesString("HistoryAttributeOverloadProtect") + "(" + UtilClass.GetResourcesString("CommonBattery") + ")," + history.ToolProtectSystem_BatteryOverload.Text + "\r\n";
                    SaveText += UtilClass.GetResourcesString("HistoryAttributeOverloadProtect") + "(" + UtilClass.GetResourcesString("CommonProduct") + ")," + history.ToolProtectSystem_ToolOverload.Text + "\r\n";
                    SaveText += UtilClass.GetResourcesString("HistoryAttributeTemperatureProtect") + "," + history.ToolProtectSystem_ToolTemperature.Text + "\r\n";
                    SaveText += UtilClass.GetResourcesString("HistoryAttributeMotorLock") + "," + history.ToolProtectSystem_ToolTemperature_MotorLock.Text + "\r\n";
                    SaveText += UtilClass.GetResourcesString("HistoryAttributeOthers") + "," + history.ToolProtectSystem_Other.Text + "\r\n";
                }
                else
                {
                    sfd.FileName = "battery_" + now.ToString("yyyyMMddHHmmss");
                    SaveText += UtilClass.GetResourcesString("CommonBattery") + "," + history.BatteryUsages_ModelNameParameter.Text + "\r\n";
                    // Charge count, deterioration and the 15-row connect-count table are exported
                    // only when RegionDataProperty is "General", a value GetRegistry reads.
                    if (_singletonData.RegionDataProperty.Equals("General"))
                    {
                        SaveText += UtilClass.GetResourcesString("HistoryAttributeNumberOfCharges") + "," + history.BatteryUsages_NumberOfCharges.Text + "\r\n";
                        SaveText += UtilClass.GetResourcesString("HistoryAttributeDegreeOfDeterioration") + "," + history.BatteryUsages_DegreeOfDeteriorationParameter.Text + "\r\n";
                    }
                    SaveText += UtilClass.GetResourcesString("HistoryAttributeRemainingCapacity") + "," + history.BatteryUsages_RemainingCapacityParameter.Text + "\r\n";
                    SaveText += UtilClass.GetResourcesString("HistoryAttributeBatteryTemperature") + "," + history.BatteryUsages_Temperature.Text + "\r\n";
                    SaveText += UtilClass.GetResourcesString("HistoryAttributeBatteryVoltage") + "," + history.BatteryUsages_Voltage.Text + "\r\n";
                    if (_singletonData.RegionDataProperty.Equals("General"))
                    {
                        SaveText += UtilClass.GetResourcesString("HistoryBatteryConnectCount") + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries1.Text + "," + history.BatteryUsages_ConnectCount1.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries2.Text + "," + history.BatteryUsages_ConnectCount2.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries3.Text + "," + history.BatteryUsages_ConnectCount3.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries4.Text + "," + history.BatteryUsages_ConnectCount4.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries5.Text + "," + history.BatteryUsages_ConnectCount5.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries6.Text + "," + history.BatteryUsages_ConnectCount6.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries7.Text + "," + history.BatteryUsages_ConnectCount7.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries8.Text + "," + history.BatteryUsages_ConnectCount8.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries9.Text + "," + history.BatteryUsages_ConnectCount9.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries10.Text + "," + history.BatteryUsages_ConnectCount10.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries11.Text + "," + history.BatteryUsages_ConnectCount11.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries12.Text + "," + history.BatteryUsages_ConnectCount12.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries13.Text + "," + history.BatteryUsages_ConnectCount13.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries14.Text + "," + history.BatteryUsages_ConnectCount14.Text + "\r\n";
                        SaveText += history.BatteryUsages_ConnectSeries15.Text + "," + history.BatteryUsages_ConnectCount15.Text + "\r\n";

                        SaveText += history.BatteryUsages_BatteryMaxTemperatureHistogramParameter.Text;
                        SaveText += history.BatteryUsages_BatteryMaxCurrentHistogramParameter.Text;
                        SaveText += history.BatteryUsages_BatteryFailureParameter.Text;
                    }
                }
            }

            // ShowDialog returns false or null on cancel; only true writes the file.
            bool? result = sfd.ShowDialog();
            if (result != true)
            {
                _windowXaml.ExportButton.IsEnabled = true;
            }
            else
            {
                try
                {
                    // File.WriteAllText with Encoding.UTF8 writes a byte-order mark. An exception
                    // while writing shows a warning box instead.
                    System.IO.File.WriteAllText(sfd.FileName, SaveText, Encoding.UTF8);
                }
                catch
                {
                    MessageBox.Show(UtilClass.GetResourcesString("HistoryExportError"), "FennoNia", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                _windowXaml.ExportButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// レジストリ読み込みメソッド
        /// </summary>
        public void GetRegistry()
        {
            // The subkey is opened read-only. When it is missing, RegionDataProperty keeps
            // whatever value it had.
            RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\Applications\FennoNia.exe\AppFunctions\Checker", false);

            if (reg == null)
            {
                // 取得失敗
            }
            else
            {
                // A missing Region value reads as null through this cast.
                _singletonData.RegionDataProperty = (string)reg.GetValue("Region");

                reg.Close();
            }
        }
        #endregion
    }
}
