/*
 * Reads the stored history of a connected tool and battery over the serial link and fills the
 * history screen's text boxes, images, histograms and failure icons. Loaded keeps the view and
 * starts GetHistoryDataAsync. That method resets both areas, shows a progress dialog and refreshes
 * pre-read data. It then runs the tool readers and the battery readers in a fixed order, and the
 * first failed read stops the run through InterruptAndCloseProgressbarDialog. Each reader sends
 * option bytes through the shared SerialPortService and splits the hex reply into tokens. It
 * either writes the UI directly or appends tokens to a list field that a later step evaluates. The
 * trip-clear and help buttons open dialogs whose OK and Cancel events call back into this class.
 */
using FennoNia.Models;
using FennoNia.Services;
using FennoNia.Util;
using FennoNia.Views;
using FennoNia.Views.Contents;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FennoNia.ViewModels.Contents
{
    public class HistoryUserControlViewModel : BindableBase
    {
        /// <summary>
        /// Cast of the running application. GetViewModelAndWindow, ShowWindow and ShowDialogWindow
        /// are all called on it, so this class only works when Application.Current is this App
        /// type; otherwise the field is null and the first dialog call throws.
        /// </summary>
        private App _app = System.Windows.Application.Current as App;

        #region プロパティ定義

        // UCのXAML
        private HistoryUserControl _ucXaml;

        // メインウィンドウ
        private MainWindow _mainWindow;

        // 確認ダイアログ
        private ConfirmationDialogWindow _confirmationDialogXaml;

        // 進捗ダイアログ
        private ProgressbarDialogWindow _progressDialogXaml;

        // アラートダイアログ
        private AlertDialogWindow _alertWindow;

        // 接続中のシリアルポートドライバ
        private SerialPortService _serialPortService { get => SerialPortModel.Instance.Service; }

        // シングルトンデータ
        private SingletonDataModel _singletonData { get => SingletonDataModel.Instance;  }

        // 設定データモデル
        private AppSaveDataModel _appSaveData { get => AppSaveDataModel.Instance; }

        // 運転画像コントローラエリア幅
        private int _driverImageAreaWidth = DefineClass.DriverImageAreaWidth;
        /// <summary>
        /// Read-only value taken from DefineClass when the view model is created; nothing in this
        /// class changes it.
        /// </summary>
        public int DriverImageAreaWidth
        {
            get { return _driverImageAreaWidth; }
        }

        // 残時間データ
        private string _remainTime;

        // バッテリータイマーロック
        private string _batteryTimerLock;

        // トリップクリア対象
        private string _tripClearTarget;

        // 寿命進行度計算用データ
        private List<string> _degreeOfDeteriorationData;

        // 接続データ
        private List<string> _connectSeriesList;
        /// <summary>
        /// Set by the per-slot ReadBatteryConnectCount overload when a slot's series bytes read
        /// "FFFF". Once true, the 15-slot loop in the other overload stops sending commands and
        /// pads every remaining slot with a "ZZZZ" placeholder. It is reset to false at the start
        /// of each connect pass.
        /// </summary>
        private bool _connectSeriesReadEnd;

        // セル電圧データ
        private List<int> _cellVoltageList;

        // 最高温度ヒストグラム計算用データ
        private List<int> _distributionOfTemperature;

        // 電流ヒストグラム計算用データ
        private List<int> _distributionOfCurrent;

        // 故障部位診断計算用データ
        private List<string> _failurePartDiagnosisData;
        /// <summary>
        /// Can become true from two places: ReadBatteryCellVoltage when any cell reads below 1000
        /// mV, and IdentifyBatteryFailurePart from the diagnosis bytes. SetInitBatteryControl
        /// resets it, so results from one run never carry into the next.
        /// </summary>
        private bool _isCellFailure;
        /// <summary>
        /// Set only by IdentifyBatteryFailurePart from the SID1, SID4, SID6 and SID7 bytes, and
        /// reset by SetInitBatteryControl before each run.
        /// </summary>
        private bool _isCircuitFailure;

        // 読み込み中フラグ
        private bool _isLoading;

        // サブタイトルバッテリ使用状況
        private string _batteryUsageSubtitle = string.Empty;
        /// <summary>
        /// Bound subtitle for the battery usage area. GetHistoryDataAsync sets it to a resource
        /// label followed by the model name that the pre-read step stored in the singleton.
        /// </summary>
        public string BatteryUsageSubtitle
        {
            get { return _batteryUsageSubtitle; }
            set { SetProperty(ref _batteryUsageSubtitle, value); }
        }

        // 各エリア表示状態
        private string _batteryDataVisibility = "Collapsed";
        /// <summary>
        /// Holds the text "Visible" or "Collapsed", not a Visibility enum, and the loaders compare
        /// it with string Equals. It starts as "Collapsed" and this class only ever sets it to
        /// "Visible", which happens when the region is "General". While it is not "Visible", the
        /// charge count, life gauge, connect list, cell voltages, histograms and failure diagnosis
        /// are all skipped; remaining capacity, temperature and voltage are still read.
        /// </summary>
        public string BatteryDataVisibility
        {
            get { return _batteryDataVisibility; }
            set { SetProperty(ref _batteryDataVisibility, value); }
        }

        // 初期表示文言
        private string defaultChar = string.Empty;

        // 初期表示文言(回)
        private string times = string.Empty;

        // 初期表示文言(秒)
        private string seconds = string.Empty;

        #endregion

        #region コマンド

        // ロード時イベント
        public DelegateCommand<object> LoadedCommand { get; }
        // ヘルプボタン押下イベント
        public DelegateCommand<string> ShowHelpDialogCommand { get; }
        // トリップクリアボタン押下イベント
        public DelegateCommand<string> TrashCommand { get; }

        #endregion

        /// <summary>
        /// Builds the three commands and loads the placeholder strings once, so later changes to
        /// the resource language are not reflected in these fields until a new instance is made.
        /// </summary>
        public HistoryUserControlViewModel(IRegionManager regionManager)
        {
            LoadedCommand = new DelegateCommand<object>(Loaded);
            ShowHelpDialogCommand = new DelegateCommand<string>(ExecuteShowHelpDialogCommand);
            TrashCommand = new DelegateCommand<string>(ExecuteTrashCommand);

            // The placeholder shown in every counter box until a reader writes a positive value.
            defaultChar = UtilClass.GetResourcesString("HistoryDefaultText");

            times = UtilClass.GetResourcesString("HistoryUnitTimes");
            seconds = UtilClass.GetResourcesString("HistoryUnitSeconds");
        }

        /// <summary>
        /// ロード時イベント
        /// </summary>
        /// <param name="x"></param>
        public void Loaded(object x)
        {
            // The Loaded command parameter must be the HistoryUserControl itself; any other object
            // throws InvalidCastException here. Every later UI write goes through this reference.
            _ucXaml = (HistoryUserControl)x;

            // メインウィンドウを取得
            _mainWindow = WindowClass.GetMainView();

            //履歴を取得
            GetHistoryDataAsync(false);
        }

        /// <summary>
        /// 製品エリアの初期化
        /// </summary>
        private void SetInitToolControl()
        {
            // Returns the tool side of the screen to its starting state before each read: both
            // tabs enabled, the tool tab as default and visible. Reload and Export stay disabled
            // until GetHistoryDataAsync or the interrupt path turns them back on.
            _isLoading = false;

            // メニューを設定
            _mainWindow.ToolInfoTabButton.IsEnabled = true;
            _mainWindow.BatteryInfoTabButton.IsEnabled = true;

            _mainWindow.ToolInfoTabButton.IsDefault = true;
            _mainWindow.BatteryInfoTabButton.IsDefault = false;
            _ucXaml.ToolInfoPanel.Visibility = System.Windows.Visibility.Visible;
            _ucXaml.BatteryInfoPanel.Visibility = System.Windows.Visibility.Collapsed;

            // 再取得ボタンと出力ボタンを非活性化
            WindowClass.SetReloadButtonIsEnabled(false);
            // Export is kept off here so that it cannot run while the counters still show
            // placeholders.
            _mainWindow.ExportButton.IsEnabled = false;

            // デフォルト文言
            string defaultCounter = defaultChar;
            string defaultTime = defaultChar;

            // These boxes keep the placeholder unless ReadToolOperationInfo or
            // ReadToolProtectSystem decodes a value greater than zero for them.
            _ucXaml.ToolOperationInfo_AFTCount.Text = defaultCounter;
            _ucXaml.ToolOperationInfo_DriveCount.Text = defaultCounter;
            _ucXaml.ToolOperationInfo_DriveTime.Text = defaultTime;
            _ucXaml.ToolProtectSystem_BatteryOverload.Text = defaultCounter;
            _ucXaml.ToolProtectSystem_ToolOverload.Text = defaultCounter;
            _ucXaml.ToolProtectSystem_ToolTemperature.Text = defaultCounter;
            _ucXaml.ToolProtectSystem_ToolTemperature_MotorLock.Text = defaultCounter;
            _ucXaml.ToolProtectSystem_Other.Text = defaultCounter;
        }

        /// <summary>
        /// バッテリーエリアの初期化
        /// </summary>
        private void SetInitBatteryControl()
        {
            // New lists replace the old ones. The readers append to these and derive their logged
            // section numbers from Count + 1, so starting empty is what keeps indexes 0 to 9 and
            // section numbers correct on a reload.
            _degreeOfDeteriorationData = new List<string>();
            _cellVoltageList = new List<int>();
            _connectSeriesList = new List<string>();
            _distributionOfTemperature = new List<int>();
            _distributionOfCurrent = new List<int>();
            _failurePartDiagnosisData = new List<string>();
            _isCellFailure = false;
            _isCircuitFailure = false;

            // デフォルト文言

            _ucXaml.BatteryUsages_NumberOfCharges.Text = defaultChar + " " + times;
            _ucXaml.BatteryUsages_NumberOfCharges.Text = defaultChar;
            // One converter is reused for all the pack-URI strings below; each ConvertFromString
            // call resolves a resource image under DefineClass.ResourcesImageUrlBase.
            ImageSourceConverter ic = new ImageSourceConverter();
            // Life gauge image 0 is the blank state; ReadBatteryDegreeOfDeterioration later swaps
            // in image 0 to 4.
            _ucXaml.BatteryUsages_DegreeOfDeterioration.Source = (ImageSource)ic.ConvertFromString(DefineClass.ResourcesImageUrlBase + "img_battery_lifespan0.png");

            // Remaining-capacity image 1 is also what ReadBatteryCurrentSOC shows when the
            // discharge cause reads "42".
            _ucXaml.BatteryUsages_RemainingCapacity.Source = (ImageSource)ic.ConvertFromString(DefineClass.ResourcesImageUrlBase + "img_battery_temp1.png");
            _ucXaml.BatteryUsages_Temperature.Text = defaultChar + " " + UtilClass.GetResourcesString("HistoryUnitTemperatureC") + " / " + defaultChar + " " + UtilClass.GetResourcesString("HistoryUnitTemperatureF");
            _ucXaml.BatteryUsages_Voltage.Text = defaultChar + " " + UtilClass.GetResourcesString("HistoryUnitV");

            // Opacity 0.5 marks a section as not yet loaded; GetHistoryDataAsync raises each title
            // panel to 1 only after that section's read succeeds.
            _ucXaml.BatteryConnectTitlePanel.Opacity = 0.5;
            // All 15 connect slots are blanked because ReadBatteryConnectCount writes to every
            // slot and may write null to unused ones.
            _ucXaml.BatteryUsages_ConnectSeries1.Text = "";
            _ucXaml.BatteryUsages_ConnectCount1.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries2.Text = "";
            _ucXaml.BatteryUsages_ConnectCount2.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries3.Text = "";
            _ucXaml.BatteryUsages_ConnectCount3.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries4.Text = "";
            _ucXaml.BatteryUsages_ConnectCount4.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries5.Text = "";
            _ucXaml.BatteryUsages_ConnectCount5.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries6.Text = "";
            _ucXaml.BatteryUsages_ConnectCount6.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries7.Text = "";
            _ucXaml.BatteryUsages_ConnectCount7.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries8.Text = "";
            _ucXaml.BatteryUsages_ConnectCount8.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries9.Text = "";
            _ucXaml.BatteryUsages_ConnectCount9.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries10.Text = "";
            _ucXaml.BatteryUsages_ConnectCount10.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries11.Text = "";
            _ucXaml.BatteryUsages_ConnectCount11.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries12.Text = "";
            _ucXaml.BatteryUsages_ConnectCount12.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries13.Text = "";
            _ucXaml.BatteryUsages_ConnectCount13.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries14.Text = "";
            _ucXaml.BatteryUsages_ConnectCount14.Text = "";
            _ucXaml.BatteryUsages_ConnectSeries15.Text = "";
            _ucXaml.BatteryUsages_ConnectCount15.Text = "";

            _ucXaml.BatteryCellVoltageTitlePanel.Opacity = 0.5;
            // Clearing is required because SetImageOfCellVoltage adds new panels on each run;
            // without it a reload would show a second row of cells.
            _ucXaml.BatteryCellVoltage.Children.Clear();

            _ucXaml.BatteryMaxTemperatureHistogramTitlePanel.Opacity = 0.5;
            // The histogram charts are reset through GraphClass; GraphClass.ShowHistogram redraws
            // them only when the matching histogram read succeeds.
            GraphClass.InitGraphSetting(_ucXaml.MaxTemperatureHistogram);

            _ucXaml.BatteryMaxCurrentHistogramTitlePanel.Opacity = 0.5;
            GraphClass.InitGraphSetting(_ucXaml.MaxCurrentHistogram);

            // The three failure icons start in their inactive images; IdentifyBatteryFailurePart
            // replaces only the ones whose flag is set.
            _ucXaml.BatteryFailurePartTitlePanel.Opacity = 0.5;
            _ucXaml.BatteryFailure_Exclamation.Source = (ImageSource)ic.ConvertFromString(DefineClass.ResourcesImageUrlBase + "icn_exclamation_triangle_disactive.png");
            _ucXaml.BatteryFailure_Cell.Source = (ImageSource)ic.ConvertFromString(DefineClass.ResourcesImageUrlBase + "icn_broken_battery_disactive.png");
            _ucXaml.BatteryFailure_Circuit.Source = (ImageSource)ic.ConvertFromString(DefineClass.ResourcesImageUrlBase + "icn_broken_cpu_disactive.png");

            // The only place the detailed battery sections become visible. Nothing here sets them
            // back to "Collapsed", so once shown they stay shown for the life of this instance.
            if (_singletonData.RegionDataProperty.Equals("General"))
            {
                BatteryDataVisibility = "Visible";
            }
        }

        /// <summary>
        /// 履歴情報を取得する
        /// </summary>
        /// <param name="reloadFlag"></param>
        public async Task GetHistoryDataAsync(bool reloadFlag)
        {
            // 進捗ダイアログを表示
            _progressDialogXaml = null;
            Window window = null;
            // GetViewModelAndWindow returns the dialog's view model and hands the created window
            // back through the ref argument; both are needed because text is set on the view model
            // and the close button on the window.
            ProgressbarDialogWindowViewModel progressbarVm = _app.GetViewModelAndWindow<ProgressbarDialogWindowViewModel>(new ProgressbarDialogWindowViewModel(), ref window, "StatusMain");
            _progressDialogXaml = (ProgressbarDialogWindow)window;
            // Hiding the close button keeps the user from dismissing the dialog while serial
            // commands are still in flight; the dialog is closed only from code.
            _progressDialogXaml.DialogCloseButton.Visibility = System.Windows.Visibility.Collapsed;

            // The dialog wording depends on WindowClass.IsReloadingInProgress, so the same method
            // serves the first load and the reload button.
            if (WindowClass.IsReloadingInProgress)
            {
                progressbarVm.TitleText = UtilClass.GetResourcesString("HistoryReLoadingTitle");
                progressbarVm.ExplainText = UtilClass.GetResourcesString("HistoryReLoadingExplain");
            }
            else
            {
                progressbarVm.TitleText = UtilClass.GetResourcesString("HistoryLoadingTitle");
                progressbarVm.ExplainText = UtilClass.GetResourcesString("HistoryLoadingExplain");
            }
            // The overlay blocks the main window while loading; every exit path below either hides
            // it or leaves it for InterruptAndCloseProgressbarDialog to decide.
            WindowClass.SetMainOverlayVisibility(true);
            _app.ShowWindow(window);

            // 製品エリアの初期化
            SetInitToolControl();
            // バッテリエリアの初期化
            SetInitBatteryControl();

            // The reset steps must run before this point. The readers below only overwrite boxes
            // whose values pass their checks, so anything left from an earlier run would otherwise
            // stay on screen.
            _isLoading = true;
            // 処理に時間がかかる場合があるため、少し間を置く
            await Task.Delay(1000);

            // 事前取得データを再取得する
            progressbarVm.ProgressValue += 10;
            // Progress steps add up to 100 on every full path: 10 + 20, then 20 for a toolless
            // connection or 10 + 10 for the tool reads, then 20 for battery usage, 10 for connect
            // and 20 for cell voltage. That gives 30 + 20 + 20 + 10 + 20 = 100.
            MainWindowViewModel mainVm = WindowClass.GetMainViewModel();
            // Any failure in the main view model's re-read aborts the whole history read before a
            // single tool or battery command is sent.
            bool isReGetData = await mainVm.ReGetDataAsync();
            if (!isReGetData)
            {
                // 処理を中断して進捗ダイアログを閉じる
                InterruptAndCloseProgressbarDialog();
                return;
            }
            progressbarVm.ProgressValue += 20;

            // 製品が接続されていない場合は、バッテリ情報を表示する
            bool isToolOperationInfo = false;
            bool isToolProtectSystem = false;
            // These connection types have no readable tool. The tool tab is disabled and the
            // battery panel is shown instead, and neither tool reader runs. None and Adapter also
            // match the battery check below, so for them both panels end up collapsed.
            if (_singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.ToolB_Adapter_Battery ||
                _singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.Adapter_Battery ||
                _singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.None ||
                _singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.Adapter)
            {
                // メニューを設定
                progressbarVm.ProgressValue += 20;
                _mainWindow.ToolInfoTabButton.IsEnabled = false;
                _mainWindow.ToolInfoTabButton.IsDefault = false;
                _mainWindow.BatteryInfoTabButton.IsDefault = true;
                _ucXaml.ToolInfoPanel.Visibility = System.Windows.Visibility.Collapsed;
                _ucXaml.BatteryInfoPanel.Visibility = System.Windows.Visibility.Visible;

                OutputLogsModel.DebugLog("製品未接続");
            }
            else
            {
                // 工具駆動情報を読み出し
                isToolOperationInfo = await ReadToolOperationInfo();
                // A failed tool read aborts the whole run, so no battery data is read after a tool
                // read error.
                if (!isToolOperationInfo)
                {
                    // 処理を中断して進捗ダイアログを閉じる
                    InterruptAndCloseProgressbarDialog();
                    return;
                }
                progressbarVm.ProgressValue += 10;

                // 工具過負荷保護を読み出し
                isToolProtectSystem = await ReadToolProtectSystem();
                if (!isToolProtectSystem)
                {
                    // 処理を中断して進捗ダイアログを閉じる
                    InterruptAndCloseProgressbarDialog();
                    return;
                }
                progressbarVm.ProgressValue += 10;
            }
            
            // バッテリに接続していない場合は、バッテリ情報処理を行わない
            if (_singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.ToolA_Adapter ||
                _singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.ToolB_Adapter ||
                _singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.None ||
                _singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.Adapter ||
                _singletonData.IsXgtAdaptorProperty)
            {
                #region 接続してない場合は、バッテリ情報の表示を行わない

                // The dialog is closed before the overlay is hidden and the main window is
                // activated, so focus returns to the main window.
                _progressDialogXaml.Close();
                WindowClass.SetMainOverlayVisibility(false);

                // 最前面にウィンドウを持ってくる
                System.Windows.Application.Current.MainWindow.Activate();

                _isLoading = false;

                _mainWindow.BatteryInfoTabButton.IsEnabled = false;
                _mainWindow.BatteryInfoTabButton.IsDefault = false;
                _ucXaml.BatteryInfoPanel.Visibility = System.Windows.Visibility.Collapsed;

                // Both panels are collapsed only when the connection matched both type checks;
                // with a tool present the tool panel is still visible and the menu call is
                // skipped.
                if (_ucXaml.ToolInfoPanel.Visibility == System.Windows.Visibility.Collapsed &&
                    _ucXaml.BatteryInfoPanel.Visibility == System.Windows.Visibility.Collapsed)
                {
                    mainVm.SetEnableMenu();
                }

                WindowClass.SetReloadButtonIsEnabled(true);
                _mainWindow.ExportButton.IsEnabled = true;

                OutputLogsModel.DebugLog("バッテリ未接続");

                return;

                #endregion
            }

            // バッテリ使用状況に必要な情報を取得
            bool isBatteryUsage = false;

            // 接続の読み込み
            bool isBatteryConnectCount = false;

            // セル電圧の読み込み
            bool isBatteryCellVoltage = false;

            // 最高温度ヒストグラムの読み込み
            bool isMaxTemperatureHistogram = false;

            // 最大電流ヒストグラム データの読み込み
            bool isMaxCurrentHistogram = false;

            // 故障部位診断データの読み込み
            bool isFailurePart = false;

            // サブタイトル
            BatteryUsageSubtitle = UtilClass.GetResourcesString("HistorySubtitleBatteryUsages") + "    : " + _singletonData.BatteryModelNameProperty;
            // The model name comes from the singleton, filled by the pre-read step
            // (GetBatteryModelName stores it there after trimming). It is also what
            // ReadBatteryDegreeOfDeterioration compares against a specific model for its fallback
            // constant.
            _ucXaml.BatteryUsages_ModelNameParameter.Text = _singletonData.BatteryModelNameProperty;

            #region バッテリ使用状況

            // バッテリ使用状況の読み出し
            isBatteryUsage = await ReadBatteryUsagesAsync();
            // Battery usage also covers remaining capacity, temperature and voltage, which are
            // read even when the detailed sections are hidden, so this step can fail in any
            // region.
            if (!isBatteryUsage)
            {
                // 処理を中断して進捗ダイアログを閉じる
                InterruptAndCloseProgressbarDialog();
                return;
            }
            progressbarVm.ProgressValue += 20;

            #endregion

            #region 接続

            // The connect, cell voltage, histogram and failure sections all use this same gate.
            // Their progress increments still run when the gate is closed, so the bar still
            // reaches 100.
            if (BatteryDataVisibility.Equals("Visible"))
            {
                // 接続の読み込み
                isBatteryConnectCount = await ReadBatteryConnectCount();
                if (!isBatteryConnectCount)
                {
                    // 処理を中断して進捗ダイアログを閉じる
                    InterruptAndCloseProgressbarDialog();
                    return;
                }
                // Opacity goes to 1 only after a successful read, so a section that stays at 0.5
                // shows that it was skipped or not reached.
                _ucXaml.BatteryConnectTitlePanel.Opacity = 1;
            }
            progressbarVm.ProgressValue += 10;

            #endregion

            #region セル電圧

            if (BatteryDataVisibility.Equals("Visible"))
            {
                // セル電圧の読み込み
                isBatteryCellVoltage = await ReadBatteryCellVoltage();
                if (!isBatteryCellVoltage)
                {
                    // 処理を中断して進捗ダイアログを閉じる
                    InterruptAndCloseProgressbarDialog();
                    return;
                }
                _ucXaml.BatteryCellVoltageTitlePanel.Opacity = 1;
            }
            // The progress dialog closes after this point, so the histogram and failure reads
            // below run without the dialog while the main window is usable.
            progressbarVm.ProgressValue += 20;

            #endregion

            // 進捗ダイアログを閉じる
            _progressDialogXaml.Close();
            WindowClass.SetReloadButtonIsEnabled(false);
            _mainWindow.ExportButton.IsEnabled = false;
            WindowClass.SetMainOverlayVisibility(false);

            // 最前面にウィンドウを持ってくる
            System.Windows.Application.Current.MainWindow.Activate();

            #region 最高温度ヒストグラム

            // The histogram and failure steps below each re-check that the history view is still
            // the current content between serial reads. If the user moves to another screen, they
            // return false and the interrupt path runs.
            if (BatteryDataVisibility.Equals("Visible"))
            {
                // 最高温度ヒストグラム
                isMaxTemperatureHistogram = await ShowMaxTemperatureHistogram();
                if (!isMaxTemperatureHistogram)
                {
                    // 処理を中断して進捗ダイアログを閉じる
                    InterruptAndCloseProgressbarDialog();
                    return;
                }
                _ucXaml.BatteryMaxTemperatureHistogramTitlePanel.Opacity = 1;
            }

            #endregion

            #region 最大電流ヒストグラム

            if (BatteryDataVisibility.Equals("Visible"))
            {
                // 最大電流ヒストグラム データの読み込み
                isMaxCurrentHistogram = await ShowMaxCurrentHistogram();
                if (!isMaxCurrentHistogram)
                {
                    // 処理を中断して進捗ダイアログを閉じる
                    InterruptAndCloseProgressbarDialog();
                    return;
                }
                _ucXaml.BatteryMaxCurrentHistogramTitlePanel.Opacity = 1;
            }

            #endregion

            #region 故障部位診断  

            if (BatteryDataVisibility.Equals("Visible"))
            {
                // 故障部位診断データの読み込み
                isFailurePart = await IdentifyBatteryFailurePart();
                if (!isFailurePart)
                {
                    // 処理を中断して進捗ダイアログを閉じる
                    InterruptAndCloseProgressbarDialog();
                    return;
                }
                _ucXaml.BatteryFailurePartTitlePanel.Opacity = 1;
            }

            #endregion

            // Reached only when every enabled section loaded; this is the one success path that
            // re-enables Reload and Export after full battery data.
            WindowClass.SetReloadButtonIsEnabled(true);
            _mainWindow.ExportButton.IsEnabled = true;
            _isLoading = false;
        }

        // 進捗ダイアログを閉じて、情報取得コマンドを中断する
        private void InterruptAndCloseProgressbarDialog()
        {
            // 進捗ダイアログを閉じる
            if (_progressDialogXaml != null &&
                _progressDialogXaml.IsVisible)
            {
                _progressDialogXaml.Close();
            }

            // Uses the main window's DataContext rather than WindowClass.GetMainViewModel. The
            // overlay is hidden only when that view model's ErrorCode is empty, so a set error
            // code leaves the overlay up.
            MainWindowViewModel mainVm = (MainWindowViewModel)_mainWindow.DataContext;
            if (mainVm.ErrorCode.Equals(string.Empty))
            {
                // オーバーレイを非表示にする
                WindowClass.SetMainOverlayVisibility(false);
            }

            // 最前面にウィンドウを持ってくる
            System.Windows.Application.Current.MainWindow.Activate();

            // メモ画面以外の場合は、再取得ボタンと出力ボタンを活性化
            if (!(_mainWindow.ContentsBodyArea.Content is MemoUserControl))
            {
                // On the memo screen Reload and Export stay disabled; everywhere else they come
                // back on so the user can retry the read.
                WindowClass.SetReloadButtonIsEnabled(true);
                _mainWindow.ExportButton.IsEnabled = true;
            }
            // Cleared on every abort so the flag matches the end of a successful load.
            _isLoading = false;

            OutputLogsModel.DebugLog("コマンド送信中断");
        }

        /// <summary>
        /// 工具駆動情報を有効化し、工具駆動情報処理を行う
        /// </summary>
        private async Task<bool> ReadToolOperationInfo()
        {
            #region 工具駆動情報を有効化

            // 送信コマンドを作成
            List<byte> listData = new List<byte>();

            // The option frame is eight bytes: three header bytes followed by five FF flag bytes.
            // PostSendCommandAsync sends it with the send timeout before the read command.
            listData.Add(UtilClass.EncodeStringToX16("0D"));  //デバイスクラスコード
            listData.Add(UtilClass.EncodeStringToX16("05"));  //リクエスト
            listData.Add(UtilClass.EncodeStringToX16("04"));  //4バイトオプション

            // 送信フラグ項目 対象をすべて反映させる
            listData.Add(UtilClass.EncodeStringToX16("FF"));
            listData.Add(UtilClass.EncodeStringToX16("FF"));
            listData.Add(UtilClass.EncodeStringToX16("FF"));
            listData.Add(UtilClass.EncodeStringToX16("FF"));
            listData.Add(UtilClass.EncodeStringToX16("FF"));

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "PostToolOperationInfoOption");
            (SerialPortService.CommandStatus status, string errMessage) resp = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostToolOperationInfoOption, listData.ToArray(), DefineClass.SendTimeoutMilliseconds);
            // If the option post fails, the operation info read is not attempted and the caller
            // aborts the whole history read.
            if (resp.status != SerialPortService.CommandStatus.OK)
            {
                return false;
            }

            #endregion

            #region 工具駆動情報処理

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetToolOperationInfo");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetToolOperationInfo, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, false);

                // Twenty tokens are needed because the three counters each have a total and a trip
                // field: 2 + 2 + 4 + 4 + 4 + 4 tokens, read from indexes 0 to 19.
                if (target == null || target.Length < 20)
                    return false;

                // AFT作動回数
                int AFTCount = UtilClass.Convert16xTo10x(target[0] + target[1]) - 10;
                // トリップ
                int AFTCountTrip = UtilClass.Convert16xTo10x(target[2] + target[3]) - 10;

                // 駆動回数
                int driveCount = UtilClass.Convert16xTo10x(target[4] + target[5] + target[6] + target[7]) - 10;
                // トリップ
                int driveCountTrip = UtilClass.Convert16xTo10x(target[8] + target[9] + target[10] + target[11]) - 10;

                // 駆動時間
                int driveTime = UtilClass.Convert16xTo10x(target[12] + target[13] + target[14] + target[15]) / 10 - 30;
                // トリップ
                int driveTimeTrip = UtilClass.Convert16xTo10x(target[16] + target[17] + target[18] + target[19]) / 10 - 30;

                // The trip values are only logged; the screen shows the totals only.
                OutputLogsModel.DebugLog($"工具駆動情報 AFT作動回数 : {AFTCount} (トリップ : {AFTCountTrip})");
                OutputLogsModel.DebugLog($"工具駆動情報 駆動回数    : {driveCount} (トリップ : {driveCountTrip})");
                OutputLogsModel.DebugLog($"工具駆動情報 駆動時間    : {driveTime} (トリップ : {driveTimeTrip})");

                // 画面に表示するテキスト
                string AFTCountText = AFTCount.ToString();
                string driveCountText = driveCount.ToString();
                string driveTimeText = driveTime.ToString();

                // 値を画面のテキストに反映
                if (AFTCount > 0) _ucXaml.ToolOperationInfo_AFTCount.Text = AFTCountText;
                // Non-positive results leave the placeholder in place. Drive time is shown only
                // when the drive count is also positive, so a time without any drives stays blank.
                if (driveCount > 0) _ucXaml.ToolOperationInfo_DriveCount.Text = driveCountText;
                if (driveCount > 0 && driveTime > 0) _ucXaml.ToolOperationInfo_DriveTime.Text = driveTimeText;

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// 工具保護情報処理を行う
        /// </summary>
        private async Task<bool> ReadToolProtectSystem()
        {
            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetToolProtectSystem");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetToolProtectSystem, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, false);

                // At least 48 tokens are required, although the decode below reads only indexes 0
                // to 21.
                if (target == null || target.Length < 48)
                    return false;

                // バッテリ過負荷保護
                int numberOfBatteryOverload = UtilClass.Convert16xTo10x(target[20] + target[21]) - 10;

                // 製品過負荷保護
                int numberOfToolOverload = UtilClass.Convert16xTo10x(target[0] + target[1]) +
                                           UtilClass.Convert16xTo10x(target[4] + target[5]) +
                                           UtilClass.Convert16xTo10x(target[8] + target[9]) +
                                           UtilClass.Convert16xTo10x(target[10] + target[11]) +
                                           UtilClass.Convert16xTo10x(target[18] + target[19]) - 10;

                // 製品温度保護
                int numberOfToolTemperature = UtilClass.Convert16xTo10x(target[12] + target[13]) - 10;

                // 製品モーターロック
                int numberOfToolMotorLock = UtilClass.Convert16xTo10x(target[6] + target[7]) + UtilClass.Convert16xTo10x(target[16] + target[17]) - 10;

                // 製品その他
                int numberOfToolOther = UtilClass.Convert16xTo10x(target[14] + target[15]) - 10;

                // All five counters are logged before the screen filter below, so the log shows
                // zero or negative values that the screen hides.
                OutputLogsModel.DebugLog($"バッテリ 過負荷保護 : {numberOfBatteryOverload}");
                OutputLogsModel.DebugLog($"製品 過負荷保護 : {numberOfToolOverload}");
                OutputLogsModel.DebugLog($"製品 温度保護 : {numberOfToolTemperature}");
                OutputLogsModel.DebugLog($"製品 モーターロック : {numberOfToolMotorLock}");
                OutputLogsModel.DebugLog($"製品 その他 : {numberOfToolOther}");

                // 画面に表示するテキスト
                string batteryOverloadText = numberOfBatteryOverload.ToString();
                string toolOverloadText = numberOfToolOverload.ToString();
                string toolTemperatureText = numberOfToolTemperature.ToString();
                string toolMotorLockText = numberOfToolMotorLock.ToString();
                string toolOtherText = numberOfToolOther.ToString();

                // 値を画面のテキストに反映
                if (numberOfBatteryOverload > 0) _ucXaml.ToolProtectSystem_BatteryOverload.Text = batteryOverloadText;
                // As with operation info, each box changes only for a positive count; otherwise it
                // keeps the placeholder from SetInitToolControl.
                if (numberOfToolOverload > 0) _ucXaml.ToolProtectSystem_ToolOverload.Text = toolOverloadText;
                if (numberOfToolTemperature > 0) _ucXaml.ToolProtectSystem_ToolTemperature.Text = toolTemperatureText;
                if (numberOfToolMotorLock > 0) _ucXaml.ToolProtectSystem_ToolTemperature_MotorLock.Text = toolMotorLockText;
                if (numberOfToolOther > 0) _ucXaml.ToolProtectSystem_Other.Text = toolOtherText;

                return true;
            }
            else
            {
                return false;
            }
        }


        #region バッテリ情報の読み出し

        /// <summary>
        /// バッテリ情報の初期化
        /// </summary>
        private async Task<bool> ReadBatteryBasicInfoAsync()
        {
            // Wraps the model-name read and passes its result straight through; no other battery
            // field is read here.
            bool isBatteryModelName = false;

            #region バッテリモデル名

            isBatteryModelName = await GetBatteryModelName();
            if (!isBatteryModelName) return false;

            #endregion

            return true;
        }

        /// <summary>
        /// バッテリモデル名 (ASCII)
        /// </summary>
        private async Task<bool> GetBatteryModelName()
        {
            #region バッテリモデル名取得

            // Unlike the other battery reads, this uses SendCommandAsync, which returns raw bytes.
            // They are turned into a string, decoded by ConvertOptionEncodeValue and trimmed
            // before being stored.
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryModelName");
            (SerialPortService.CommandStatus status, byte[] byteData) res = await _serialPortService.SendCommandAsync(SendCommandClass.GetBatteryModelName, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = UtilClass.EncodeBytesToString(res.byteData);

                // バッテリモデル名を取得
                string result = UtilClass.ConvertOptionEncodeValue(responseValue, true);

                // バッテリモデル名の格納
                _singletonData.BatteryModelNameProperty = result.Trim();

                OutputLogsModel.DebugLog("バッテリーモデル名: " + _singletonData.BatteryModelNameProperty);
                
                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// シリアルナンバー
        /// </summary>
        private async Task<bool> ReadSN()
        {
            #region バッテリ生産日表示

            // Each part returns an empty string on failure, so a failed part ends the method with
            // false before the next command is sent.
            string produceDate = await ReadBatteryProduceDate();
            if (produceDate.Equals(string.Empty)) return false;

            #endregion

            #region バッテリ工場コード表示

            string factoryCode = await ReadBatteryFactoryCode();
            if (factoryCode.Equals(string.Empty)) return false;

            #endregion

            #region バッテリシリアルナンバー表示

            string serialNumber = await ReadBatterySerialNumber();
            if (serialNumber.Equals(string.Empty)) return false;

            #endregion

            // Reaching this check means all three parts are non-empty, so the combined serial
            // number is formed and logged. It is not stored anywhere, only written to the debug
            // log.
            if (produceDate != string.Empty &&
                factoryCode != string.Empty &&
                serialNumber != string.Empty)
            {
                // S/Nを合体
                string sn = produceDate + factoryCode + serialNumber;
                OutputLogsModel.DebugLog("S/N：" + sn);

                return true;
            }

            return false;
        }

        /// <summary>
        /// バッテリ生産日表示
        /// </summary>
        private async Task<string> ReadBatteryProduceDate()
        {
            // Every battery history read follows this pattern: the item-specific option text is
            // turned into bytes and posted with the shared HistoryBatteryBaseCommand, and the
            // reply is split with the second argument true.
            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatteryProduceDate);

            #region バッテリ生産日取得

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryProduceDate");
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return string.Empty;

                // S/N
                string produceDate = target[2] + target[1] + target[0];
                OutputLogsModel.DebugLog("バッテリ生産日 (16進) : " + produceDate);

                return produceDate;
            }
            else
            {
                return string.Empty;
            }

            #endregion
        }

        /// <summary>
        /// バッテリ工場コード表示
        /// </summary>
        private async Task<string> ReadBatteryFactoryCode()
        {
            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatteryFactoryCode);

            #region バッテリ工場コード取得

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryFactoryCode");
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return string.Empty;

                // S/N
                string factoryCode = target[2] + target[1] + target[0];
                OutputLogsModel.DebugLog("工場コード (16進) : " + factoryCode);

                return factoryCode;
            }
            else
            {
                return string.Empty;
            }

            #endregion
        }

        /// <summary>
        /// バッテリシリアルナンバー表示
        /// </summary>
        private async Task<string> ReadBatterySerialNumber()
        {
            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatterySerialNumber);

            #region シリアルナンバー取得

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatterySerialNumber");
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return string.Empty;

                // S/N
                string serialNumber = target[2] + target[1];
                OutputLogsModel.DebugLog("シリアルナンバー (16進) : " + serialNumber);

                return serialNumber;
            }
            else
            {
                return string.Empty;
            }

            #endregion
        }

        /// <summary>
        /// バッテリタイマー情報読み出し
        /// </summary>
        private async Task<bool> ReadBatteryTimer()
        {
            #region バッテリタイマー情報読み出し

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryTimer");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetBatteryTimer, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                // Both fields are set together from one reply: token 0 is the lock value and
                // tokens 1 and 2 form the remaining time, converted to a decimal string.
                if (target == null)
                    return false;

                // 残り時間
                _remainTime = string.Empty;
                // バッテリタイマーロック
                _batteryTimerLock = string.Empty;

                string time = target[1] + target[2];
                _remainTime = UtilClass.Convert16xTo10x(time).ToString();
                _batteryTimerLock = target[0];

                OutputLogsModel.DebugLog("タイマー設定(残り時間): " + _remainTime);
                OutputLogsModel.DebugLog("タイマーロック: " + _batteryTimerLock);

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// 残り時間表示エリアのテキスト取得
        /// </summary>
        public static string GetRemainTimeText(string batteryTimerLock, string remainTime)
        {
            #region 残り時間表示エリアのテキスト取得

            // タイマー設定値
            string message = UtilClass.GetResourcesString("BatteryTimerNoTimerSetting");

            // The no-timer message is the default result for null or empty input, an unparsable
            // time, or a time of zero or less.
            int batteryTimer = 0;

            // 解除日時
            DateTime limitDate = UtilClass.GetNowDateTime();

            if (string.IsNullOrEmpty(batteryTimerLock) || string.IsNullOrEmpty(remainTime))
            {
                return message;
            }
            else if (batteryTimerLock.Equals("20") && remainTime.Replace("0", "").Length.Equals(0))
            {
                /*
                 * ロック中＋残り時間全部0の場合
                 */

                // テキストボックスの表示データ（ロック）
                message = UtilClass.GetResourcesString("BatteryTimerLock");
                return message;
            }
            else
            {
                if (int.TryParse(remainTime, out batteryTimer))
                {
                    if (batteryTimer > 0)
                    {
                        // 解除予定日時を計算
                        limitDate = UtilClass.ConvertLimitHoursToDate(batteryTimer);

                        message = batteryTimer.ToString() + UtilClass.GetResourcesString("BatteryTimerHours");

                        // ロック中かつ240時間を超える場合は、解除予定日時を追記
                        if (SingletonDataModel.Instance.BatteryTimerLockPropertyProperty.Equals("20") && batteryTimer > 240)
                        {
                            message = message + "(" + UtilClass.FormatDate(limitDate) + ")";
                        }
                    }
                }

                return message;
            }

            #endregion
        }

        /// <summary>
        /// バッテリ使用状況の読み出し
        /// </summary>
        private async Task<bool> ReadBatteryUsagesAsync()
        {
            // 充電回数
            bool isBatteryNumberOfCharges = false;

            // 寿命進行度
            bool isBatteryDegreeOfDeterioration = false;

            // 残容量
            bool isBatteryCurrentSOC = false;

            // バッテリ温度
            bool isBatteryTemperature = false;

            // バッテリ電圧
            bool isBatteryVoltage = false;

            #region 充電回数

            // Charge count and the life gauge need the detailed view. Remaining capacity,
            // temperature and voltage below run in every region, and each failed read returns
            // false straight away.
            if (BatteryDataVisibility.Equals("Visible"))
            {
                // 充電回数の読み込み
                isBatteryNumberOfCharges = await ReadBatteryNumberOfChargesAsync();
                if (!isBatteryNumberOfCharges) return false;
            }

            #endregion

            #region 寿命進行度

            if (BatteryDataVisibility.Equals("Visible"))
            {
                // 寿命進行度の読み込み
                isBatteryDegreeOfDeterioration = await ReadBatteryDegreeOfDeterioration();
                if (!isBatteryDegreeOfDeterioration) return false;
            }

            #endregion

            #region 残容量

            // 残容量の読み込み
            isBatteryCurrentSOC = await ReadBatteryCurrentSOC();
            if (!isBatteryCurrentSOC) return false;

            #endregion

            #region バッテリ温度

            // バッテリ温度の読み込み
            isBatteryTemperature = await ReadBatteryTemperature();
            if (!isBatteryTemperature) return false;

            #endregion

            #region バッテリ電圧

            // バッテリ電圧の読み込み
            isBatteryVoltage = await ReadBatteryVoltage();
            if (!isBatteryVoltage) return false;

            #endregion

            return true;
        }

        /// <summary>
        /// 充電回数の読み込み
        /// </summary>
        private async Task<bool> ReadBatteryNumberOfChargesAsync()
        {
            #region 充電回数の取得

            // Tokens 1 and 2 form the charge count. A count of zero or less returns true without
            // touching the box, so the placeholder stays and the run continues.
            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatteryNumberOfCharges);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryNumberOfCharges");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return false;

                int numberOfCharges = UtilClass.Convert16xTo10x(target[1] + target[2]);
                OutputLogsModel.DebugLog($"充電回数 : {numberOfCharges}");

                if (numberOfCharges <= 0)
                    return true;

                _ucXaml.BatteryUsages_NumberOfCharges.Text = numberOfCharges + times;
                _ucXaml.BatteryUsages_NumberOfCharges.Text = "" + numberOfCharges;

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// 寿命進行度の読み込み
        /// </summary>
        private async Task<bool> ReadBatteryDegreeOfDeterioration()
        {
            #region 寿命進行度の取得に必要データを取得

            // Five reads feed one list in a fixed order, each adding token 2 then token 1. Indexes
            // 0–1 come from cell capacity, 2–3 from series/parallel, 4–5 from new FCC, 6–7 from
            // FCC_CDI and 8–9 from model/history version. The formula below depends on that order.
            bool isBatteryCellVoltageAndCapacity = false;
            bool isBatterySerialAndParallel = false;
            bool isBatteryFCC = false;
            bool isBatteryFCC_CDI = false;
            bool isBatteryModelVerAndHistoryVer = false;

            // The list is recreated here as well as in SetInitBatteryControl, so the index
            // positions stay fixed even when this read is repeated.
            _degreeOfDeteriorationData = new List<string>();

            // セル容量
            isBatteryCellVoltageAndCapacity = await ReadCellVoltageAndCapacity();
            if (!isBatteryCellVoltageAndCapacity) return false;

            // 直並列数
            isBatterySerialAndParallel = await ReadBatterySerialAndParallel();
            if (!isBatterySerialAndParallel) return false;

            // 新品 FCC
            isBatteryFCC = await ReadBatteryFCC();
            if (!isBatteryFCC) return false;

            // 新品 FCC_CDI
            isBatteryFCC_CDI = await ReadBatteryFCC_CDI();
            if (!isBatteryFCC_CDI) return false;

            // モデルVerと履歴Ver
            isBatteryModelVerAndHistoryVer = await ReadBatteryModelVerAndHistoryVer();
            if (!isBatteryModelVerAndHistoryVer) return false;

            OutputLogsModel.DebugLog("寿命進行度計算用データ : " + string.Join(":", _degreeOfDeteriorationData.ToArray()));

            // 寿命進行度の取得に必要データが存在しない場合は抜ける
            if (_degreeOfDeteriorationData == null ||
                _degreeOfDeteriorationData.Count < 10)
            {
                return false;
            }

            #endregion

            #region 寿命進行度の計算

            int FCC_CDI = 0;
            // FCC is entries 5 and 4 in that order. FR_FCC multiplies the converted entries 1 and
            // 2 with 100 and 0.95. For example, 20 and 15 give 20 * 15 * 100 * 0.95 = 28500.
            int FCC = UtilClass.Convert16xTo10x(_degreeOfDeteriorationData[5] + _degreeOfDeteriorationData[4]);
            double FR_FCC = UtilClass.Convert16xTo10x(_degreeOfDeteriorationData[1]) * UtilClass.Convert16xTo10x(_degreeOfDeteriorationData[2]) * 100 * 0.95;

            // FCC_CDIが0x0000の場合は下記の値を使用する。
            if (_degreeOfDeteriorationData[9].Equals("00") && _singletonData.BatteryModelNameProperty.Equals("BL4040"))
            {
                FCC_CDI = 2746;
            }
            else if (_degreeOfDeteriorationData[9].Equals("00"))
            {
                FCC_CDI = 1580;
            }
            else
            {
                FCC_CDI = UtilClass.Convert16xTo10x(_degreeOfDeteriorationData[7] + _degreeOfDeteriorationData[6]);
            }

            OutputLogsModel.DebugLog($"FCC : {FCC}, FCC_CDI : {FCC_CDI}, FR_FCC : {FR_FCC}");

            // The numerator is an int, but FR_FCC is a double, so the division is floating point.
            // With FCC 2000, FCC_CDI 1580 and FR_FCC 2850: 42000 / 1270 gives about 33.07.
            double degreeOfDeterioration = ((FCC - FCC_CDI) * 100) / (FR_FCC - FCC_CDI);
            OutputLogsModel.DebugLog($"寿命進行度（％） : {degreeOfDeterioration}");

            // 寿命進行度ゲージを画面に反映
            int gage = (int)degreeOfDeterioration / 20 + 1;
            if (gage > 4)
            {
                gage = 4;
            }
            else if (FCC <= FCC_CDI)
            {
                gage = 0;
            }

            _ucXaml.BatteryUsages_DegreeOfDeteriorationParameter.Text = gage.ToString();
            OutputLogsModel.DebugLog($"寿命進行度ゲージ : {gage}");

            ImageSourceConverter converter = new ImageSourceConverter();
            string imagePath = DefineClass.ResourcesImageUrlBase + "img_battery_lifespan" + gage + ".png";
            _ucXaml.BatteryUsages_DegreeOfDeterioration.Source = (ImageSource)converter.ConvertFromString(imagePath);

            return true;

            #endregion
        }

        /// <summary>
        /// セル容量
        /// </summary>
        private async Task<bool> ReadCellVoltageAndCapacity()
        {
            #region セル容量を取得

            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatteryCellVoltageAndCapacity);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryCellVoltageAndCapacity");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return false;

                // Token 2 is added before token 1, the same order as the other four reads. Later
                // code reads entries in pairs by this order.
                _degreeOfDeteriorationData.Add(target[2]);
                _degreeOfDeteriorationData.Add(target[1]);

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// 直並列数
        /// </summary>
        private async Task<bool> ReadBatterySerialAndParallel()
        {
            #region 直並列数の取得

            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatterySerialAndParallel);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatterySerialAndParallel");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return false;

                _degreeOfDeteriorationData.Add(target[2]);
                _degreeOfDeteriorationData.Add(target[1]);

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// 新品 FCC
        /// </summary>
        private async Task<bool> ReadBatteryFCC()
        {
            #region 新品 FCCを取得

            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatteryFCC);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryFCC");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return false;

                _degreeOfDeteriorationData.Add(target[2]);
                _degreeOfDeteriorationData.Add(target[1]);

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// 新品 FCC_CDI
        /// </summary>
        private async Task<bool> ReadBatteryFCC_CDI()
        {
            #region 新品 FCC_CDIを取得

            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatteryFCC_CDI);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryFCC_CDI");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return false;

                _degreeOfDeteriorationData.Add(target[2]);
                _degreeOfDeteriorationData.Add(target[1]);

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// モデルVerと履歴Ver
        /// </summary>
        private async Task<bool> ReadBatteryModelVerAndHistoryVer()
        {
            #region モデルVerと履歴Verを取得

            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatteryModelVerAndHistoryVer);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryModelVerAndHistoryVer");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return false;

                _degreeOfDeteriorationData.Add(target[2]);
                _degreeOfDeteriorationData.Add(target[1]);

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// 残容量の読み込み
        /// </summary>
        private async Task<bool> ReadBatteryCurrentSOC()
        {
            #region 残容量の取得

            ImageSourceConverter converter = new ImageSourceConverter();

            // An empty string, returned when the cause read fails, does not equal "42", so a
            // failed cause read does not stop the capacity read.
            string causeOfDischargeES = await ReadBatteryDischargeES();
            // When the discharge cause is "42", the capacity read is skipped and the default image
            // is set again. The method still returns true, so the rest of the battery read
            // continues.
            if (causeOfDischargeES.Equals("42"))
            {
                // ES内部エラー確定時は、データが不正であるため、処理をスルー
                _ucXaml.BatteryUsages_RemainingCapacity.Source = (ImageSource)converter.ConvertFromString(DefineClass.ResourcesImageUrlBase + "img_battery_temp1.png");
                
                return true;
            }

            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatteryCurrentSOC);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryCurrentSOC");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return false;

                // The raw value of tokens 1 and 2 is divided by 256.0 and then floored. For
                // example, raw 12800 gives 50.0, shown as "50" and passed on as 50.
                double currentSOC = UtilClass.Convert16xTo10x(target[1] + target[2]) / 256.0;

                OutputLogsModel.DebugLog($"残容量 : {Math.Floor(currentSOC)}");

                _ucXaml.BatteryUsages_RemainingCapacityParameter.Text = Math.Floor(currentSOC).ToString();
                SetImageOfBatteryRemaining((int)Math.Floor(currentSOC));

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// 放電ES要因の読み出し 
        /// </summary>
        private async Task<string> ReadBatteryDischargeES()
        {
            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatteryDischargeES);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryDischargeES");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return string.Empty;

                // 放電ES要因をセット
                string causeOfDischargeES = target[1];
                OutputLogsModel.DebugLog("放電ES要因 : " + causeOfDischargeES);

                return causeOfDischargeES;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// バッテリー残容量のアイコン設定
        /// </summary>
        private void SetImageOfBatteryRemaining(int remaining)
        {
            ImageSourceConverter converter = new ImageSourceConverter();
            string baseImagUrl = DefineClass.ResourcesImageUrlBase + "img_battery_temp";
            string remainingUrl = "0";
            string remainingUrlExtension = ".png";

            // The percentage maps to image 1 to 8: 70 or more gives 8, below 1 gives 1, 1–9 gives
            // 2 and 10–29 gives 3. From 30 to 69, remaining / 10 + 1 applies, so 30–39 gives 4 and
            // 50–59 gives 6.
            if (remaining >= 70) remainingUrl = "8";
            else if (remaining < 1) remainingUrl = "1";
            else if (remaining < 10) remainingUrl = "2";
            else if (remaining < 30) remainingUrl = "3";
            else remainingUrl = ((remaining / 10) + 1).ToString();

            OutputLogsModel.DebugLog("残容量 (8段階中) : " + remainingUrl);
            _ucXaml.BatteryUsages_RemainingCapacity.Source = (ImageSource)converter.ConvertFromString(baseImagUrl + remainingUrl + remainingUrlExtension);
            return;
        }

        /// <summary>
        /// バッテリ温度の読み込み
        /// </summary>
        private async Task<bool> ReadBatteryTemperature()
        {
            #region バッテリ温度の取得

            int cellTemperature1 = -1;
            int cellTemperature2 = -1;

            // バッテリ温度の読み込み
            cellTemperature1 = await ReadBatteryCellTemperature1();
            // -1 is the failure value from both sensor reads. Any negative value stops the
            // temperature step before the second read or the display.
            if (cellTemperature1 < 0) return false;
            cellTemperature2 = await ReadBatteryCellTemperature2();
            if (cellTemperature2 < 0) return false;

            int lowerTemperature = cellTemperature1;
            // The lower of the two sensor readings is the one shown.
            if (cellTemperature2 < cellTemperature1) lowerTemperature = cellTemperature2;

            // The raw value is divided by 10 before the offsets are applied. For raw 2981: 298.1 -
            // 273 = 25.1, truncated to 25 °C. The Fahrenheit value is 298.1 / 5 * 9 - 460 = 76.58,
            // truncated to 76 °F.
            int temperatureC = (int)Math.Truncate(lowerTemperature / 10.0 - 273);
            int temperatureF = (int)Math.Truncate(lowerTemperature / 10.0 / 5 * 9 - 460);

            // The display is clamped to -30..99 °C and -22..210 °F, each scale on its own, so one
            // scale can be clamped while the other is not.
            if (temperatureC > 99) temperatureC = 99;
            if (temperatureC < -30) temperatureC = -30;
            if (temperatureF > 210) temperatureF = 210;
            if (temperatureF < -22) temperatureF = -22;

            OutputLogsModel.DebugLog($"バッテリ温度 : {temperatureC}℃ / {temperatureF}℉");

            _ucXaml.BatteryUsages_Temperature.Text = $"{temperatureC}{UtilClass.GetResourcesString("HistoryUnitTemperatureC")} / {temperatureF}{UtilClass.GetResourcesString("HistoryUnitTemperatureF")}";

            return true;

            #endregion
        }

        /// <summary>
        /// セル温度 (ケルビン) 1
        /// </summary>
        private async Task<int> ReadBatteryCellTemperature1()
        {
            #region バッテリ温度1を取得

            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatteryCellTemperature1);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryCellTemperature1");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return -1;

                // Tokens 1 and 2 form the reading. A short or failed reply returns -1, which
                // ReadBatteryTemperature treats as an error.
                int cellTemperature1 = UtilClass.Convert16xTo10x(target[1] + target[2]);

                OutputLogsModel.DebugLog($"バッテリセル温度1 (ケルビン) : {cellTemperature1}");

                return cellTemperature1;
            }
            else
            {
                return -1;
            }

            #endregion
        }

        /// <summary>
        /// セル温度 (ケルビン) 2
        /// </summary>
        private async Task<int> ReadBatteryCellTemperature2()
        {
            #region バッテリ温度2を取得

            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatteryCellTemperature2);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryCellTemperature2");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return -1;

                int cellTemperature2 = UtilClass.Convert16xTo10x(target[1] + target[2]);

                OutputLogsModel.DebugLog($"バッテリセル温度2 (ケルビン) : {cellTemperature2}");

                return cellTemperature2;
            }
            else
            {
                return -1;
            }

            #endregion
        }

        /// <summary>
        /// バッテリ電圧の読み込み
        /// </summary>
        private async Task<bool> ReadBatteryVoltage()
        {
            #region バッテリ電圧の取得

            byte[] optionList = ConvertOptionTextToByteArray(SendCommandClass.GetBatteryVoltage);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryVoltage");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return false;

                int voltage = UtilClass.Convert16xTo10x(target[1] + target[2]);

                OutputLogsModel.DebugLog($"バッテリ電圧 (mV) : {voltage}");

                // voltage / 100 is integer division before the cast, then the result is divided by
                // 10 and formatted with one decimal. For example, 18456 mV gives 184, then 18.4,
                // shown as "18.4" followed by the volt label.
                _ucXaml.BatteryUsages_Voltage.Text = (Math.Truncate((double)(voltage / 100)) / 10).ToString("F1") + UtilClass.GetResourcesString("HistoryUnitV");

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// 接続の読み込み
        /// </summary>
        /// <returns></returns>
        private async Task<bool> ReadBatteryConnectCount()
        {
            #region 接続の取得

            // The flag and result start false so that slot 1 always sends its commands.
            _connectSeriesReadEnd = false;
            bool isBatteryConnectCount = false;

            // Each slot adds exactly one entry to the list. A normal read adds "name-count", an
            // invalid character adds "ZZZZ", and an "FFFF" end marker or a skipped slot gets
            // "ZZZZ" from the line after the call. Starting from an empty list, the 15 slots give
            // 15 entries, so indexes 0 to 14 below exist.
            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries1, SendCommandClass.GetBatteryConnectCount1);
            if (!isBatteryConnectCount) return false;
            // After the end marker the inner call is skipped and isBatteryConnectCount keeps its
            // last true value, so every later slot only adds a placeholder.
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries2, SendCommandClass.GetBatteryConnectCount2);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries3, SendCommandClass.GetBatteryConnectCount3);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries4, SendCommandClass.GetBatteryConnectCount4);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries5, SendCommandClass.GetBatteryConnectCount5);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries6, SendCommandClass.GetBatteryConnectCount6);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries7, SendCommandClass.GetBatteryConnectCount7);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries8, SendCommandClass.GetBatteryConnectCount8);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries9, SendCommandClass.GetBatteryConnectCount9);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries10, SendCommandClass.GetBatteryConnectCount10);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries11, SendCommandClass.GetBatteryConnectCount11);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries12, SendCommandClass.GetBatteryConnectCount12);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries13, SendCommandClass.GetBatteryConnectCount13);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries14, SendCommandClass.GetBatteryConnectCount14);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            if (!_connectSeriesReadEnd) isBatteryConnectCount = await ReadBatteryConnectCount(SendCommandClass.GetBatteryConnectSeries15, SendCommandClass.GetBatteryConnectCount15);
            if (!isBatteryConnectCount) return false;
            if (_connectSeriesReadEnd) _connectSeriesList.Add("ZZZZ");

            // Sorting orders the entries by their text, which starts with the series name; the
            // display slots then follow that sorted order, not the order the battery returned them
            // in.
            _connectSeriesList.Sort();

            string[] connectSeriesArray = _connectSeriesList.ToArray();
            // The list is emptied after copying, so a later pass starts with zero entries and the
            // slot numbers in the logs start again at 1.
            _connectSeriesList.Clear();

            string[] seriesNameArray = new string[connectSeriesArray.Length];
            string[] seriesCountArray = new string[connectSeriesArray.Length];
            
            for (int i = 0; i < connectSeriesArray.Length; i++) 
            {
                // A "ZZZZ" placeholder becomes null in both arrays, which leaves that slot's name
                // and count text empty.
                if (connectSeriesArray[i] == "ZZZZ")
                {
                    seriesNameArray[i] = null;
                    seriesCountArray[i] = null;
                }
                else
                {
                    // Each entry is split at '-'. "ZZZ" names, set when the Shift-JIS conversion
                    // gave "??", show the "other" label; any other name gets the series suffix.
                    // The text after the dash is the count.
                    seriesNameArray[i] = (connectSeriesArray[i].Split('-')[0]);
                    if(seriesNameArray[i] == "ZZZ")
                        seriesNameArray[i] = UtilClass.GetResourcesString("HistoryBatterySeriesOther");
                    else
                        seriesNameArray[i] += " " + UtilClass.GetResourcesString("CommonSeries");
                    seriesCountArray[i] = (connectSeriesArray[i].Split('-')[1]);
                }
            }

            // All 15 slots are written, including nulls, so slots that were filled on a previous
            // run are cleared.
            _ucXaml.BatteryUsages_ConnectSeries1.Text = seriesNameArray[0];
            _ucXaml.BatteryUsages_ConnectCount1.Text = seriesCountArray[0];

            _ucXaml.BatteryUsages_ConnectSeries2.Text = seriesNameArray[1];
            _ucXaml.BatteryUsages_ConnectCount2.Text = seriesCountArray[1];

            _ucXaml.BatteryUsages_ConnectSeries3.Text = seriesNameArray[2];
            _ucXaml.BatteryUsages_ConnectCount3.Text = seriesCountArray[2];

            _ucXaml.BatteryUsages_ConnectSeries4.Text = seriesNameArray[3];
            _ucXaml.BatteryUsages_ConnectCount4.Text = seriesCountArray[3];

            _ucXaml.BatteryUsages_ConnectSeries5.Text = seriesNameArray[4];
            _ucXaml.BatteryUsages_ConnectCount5.Text = seriesCountArray[4];

            _ucXaml.BatteryUsages_ConnectSeries6.Text = seriesNameArray[5];
            _ucXaml.BatteryUsages_ConnectCount6.Text = seriesCountArray[5];

            _ucXaml.BatteryUsages_ConnectSeries7.Text = seriesNameArray[6];
            _ucXaml.BatteryUsages_ConnectCount7.Text = seriesCountArray[6];

            _ucXaml.BatteryUsages_ConnectSeries8.Text = seriesNameArray[7];
            _ucXaml.BatteryUsages_ConnectCount8.Text = seriesCountArray[7];

            _ucXaml.BatteryUsages_ConnectSeries9.Text = seriesNameArray[8];
            _ucXaml.BatteryUsages_ConnectCount9.Text = seriesCountArray[8];

            _ucXaml.BatteryUsages_ConnectSeries10.Text = seriesNameArray[9];
            _ucXaml.BatteryUsages_ConnectCount10.Text = seriesCountArray[9];

            _ucXaml.BatteryUsages_ConnectSeries11.Text = seriesNameArray[10];
            _ucXaml.BatteryUsages_ConnectCount11.Text = seriesCountArray[10];

            _ucXaml.BatteryUsages_ConnectSeries12.Text = seriesNameArray[11];
            _ucXaml.BatteryUsages_ConnectCount12.Text = seriesCountArray[11];

            _ucXaml.BatteryUsages_ConnectSeries13.Text = seriesNameArray[12];
            _ucXaml.BatteryUsages_ConnectCount13.Text = seriesCountArray[12];

            _ucXaml.BatteryUsages_ConnectSeries14.Text = seriesNameArray[13];
            _ucXaml.BatteryUsages_ConnectCount14.Text = seriesCountArray[13];

            _ucXaml.BatteryUsages_ConnectSeries15.Text = seriesNameArray[14];
            _ucXaml.BatteryUsages_ConnectCount15.Text = seriesCountArray[14];

            return true;

            #endregion
        }

        /// <summary>
        /// 接続の読み込み
        /// </summary>
        /// <param name="getSeriesCommandText"></param>
        /// <param name="getCountCommandText"></param>
        /// <returns></returns>
        private async Task<bool> ReadBatteryConnectCount(string getSeriesCommandText, string getCountCommandText)
        {
            #region 接続を取得

            // 取得列数
            string seriesNumber = (_connectSeriesList.Count + 1).ToString();

            // 出力する文言
            string outputText = null;

            #region 接続列を取得

            byte[] optionList = ConvertOptionTextToByteArray(getSeriesCommandText);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryConnectSeries" + seriesNumber);

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, false);

                // This reply is split with the second argument false, and the name bytes are
                // tokens 2 and 3.
                if (target == null || target.Length < 5)
                    return false;

                // The end marker sets the flag and returns true without adding an entry; the
                // calling overload adds the placeholder.
                if (target[2] + target[3] == "FFFF")
                {
                    _connectSeriesReadEnd = true;
                    return true;
                }

                // 8ビットに変換し、上位8bitの0パディングをなくす
                target[2] = UtilClass.Convert8bitDropDigits(target[2]);
                // Each name byte must fall in the printable ASCII range 0x20 to 0x7E. A byte
                // outside it adds a "ZZZZ" placeholder and still returns true, so the slot reads
                // as empty and the count command is not sent.
                if (UtilClass.Convert16xTo10x(target[2]) < 0x20 || UtilClass.Convert16xTo10x(target[2]) > 0x7e)
                {
                    _connectSeriesList.Add("ZZZZ");
                    return true;
                }

                target[3] = UtilClass.Convert8bitDropDigits(target[3]);
                if (UtilClass.Convert16xTo10x(target[3]) < 0x20 || UtilClass.Convert16xTo10x(target[3]) > 0x7e)
                {
                    _connectSeriesList.Add("ZZZZ");
                    return true;
                }

                // Shift-JIS変換
                outputText = UtilClass.Convert16ToShiftJIs(target[2] + target[3]);
                // An unconvertible name comes back as "??" and is replaced by "ZZZ", which the
                // display loop shows with the "other" label.
                if (outputText == "??")
                    outputText = "ZZZ";
            }
            else
            {
                return false;
            }

            #endregion

            #region 接続回数を取得

            optionList = ConvertOptionTextToByteArray(getCountCommandText);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryConnectCount" + seriesNumber);

            // シリアルポートからコマンドを送信して返信を受け取る
            res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, false);

                if (target == null || target.Length < 5)
                    return false;

                // The count joins tokens 3 and 2 in that order, the reverse of the name bytes. The
                // entry becomes for example "AB-12", which the display loop splits at the dash.
                outputText = outputText + "-" + UtilClass.Convert16xTo10x(target[3] + target[2]).ToString();
            }
            else
            {
                return false;
            }

            #endregion

            _connectSeriesList.Add(outputText);
            return true;

            #endregion
        }

        /// <summary>
        /// セル電圧の読み込み
        /// </summary>
        private async Task<bool> ReadBatteryCellVoltage()
        {
            #region セル電圧の取得

            bool isBatteryCellVoltage = false;

            // Ten cells are read in order; each call appends one voltage, and the first failure
            // ends the step with false.
            isBatteryCellVoltage = await ReadBatteryCellVoltage(SendCommandClass.GetBatteryCellVoltage1);
            if (!isBatteryCellVoltage) return false;

            isBatteryCellVoltage = await ReadBatteryCellVoltage(SendCommandClass.GetBatteryCellVoltage2);
            if (!isBatteryCellVoltage) return false;

            isBatteryCellVoltage = await ReadBatteryCellVoltage(SendCommandClass.GetBatteryCellVoltage3);
            if (!isBatteryCellVoltage) return false;

            isBatteryCellVoltage = await ReadBatteryCellVoltage(SendCommandClass.GetBatteryCellVoltage4);
            if (!isBatteryCellVoltage) return false;

            isBatteryCellVoltage = await ReadBatteryCellVoltage(SendCommandClass.GetBatteryCellVoltage5);
            if (!isBatteryCellVoltage) return false;

            isBatteryCellVoltage = await ReadBatteryCellVoltage(SendCommandClass.GetBatteryCellVoltage6);
            if (!isBatteryCellVoltage) return false;

            isBatteryCellVoltage = await ReadBatteryCellVoltage(SendCommandClass.GetBatteryCellVoltage7);
            if (!isBatteryCellVoltage) return false;

            isBatteryCellVoltage = await ReadBatteryCellVoltage(SendCommandClass.GetBatteryCellVoltage8);
            if (!isBatteryCellVoltage) return false;

            isBatteryCellVoltage = await ReadBatteryCellVoltage(SendCommandClass.GetBatteryCellVoltage9);
            if (!isBatteryCellVoltage) return false;

            isBatteryCellVoltage = await ReadBatteryCellVoltage(SendCommandClass.GetBatteryCellVoltage10);
            if (!isBatteryCellVoltage) return false;

            // The list is emptied after copying so the next run's log numbers start at cell 1
            // again.
            int[] cellVoltageArray = _cellVoltageList.ToArray();
            _cellVoltageList.Clear();

            #endregion

            #region 故障部位診断データ

            // 故障部位診断データ は、故障部位診断データ読み出し部で取得する
            // ここではセル異常の部分だけを行う

            // セル電圧が1000mVを下回る場合は、セル故障とする
            if (cellVoltageArray.Min() < 1000)
            {
                _isCellFailure = true;
            }

            #endregion


            // セル電圧の差が30mV以下の場合は、最大値に揃えて表示する
            if (cellVoltageArray.Max() - cellVoltageArray.Min() <= 30)
            {
                int maxVoltage = cellVoltageArray.Max();
                cellVoltageArray = Enumerable.Repeat(maxVoltage, cellVoltageArray.Length).ToArray();
            }


            #region セル電圧画像

            // セル電圧画像を設定
            SetImageOfCellVoltage(cellVoltageArray);

            #endregion

            return true;
        }

        /// <summary>
        /// セル電圧の読み込み
        /// </summary>
        private async Task<bool> ReadBatteryCellVoltage(string commandText)
        {
            #region セル電圧の取得

            // The cell number is taken from the list size, so it is correct only while the list
            // fills in call order.
            string cellNumber = (_cellVoltageList.Count + 1).ToString();

            byte[] optionList = ConvertOptionTextToByteArray(commandText);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryCellVoltage" + cellNumber);

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                // A short reply adds 0 and returns false. The caller stops at that false, so the
                // zero never reaches the min/max checks.
                if (target == null || target.Length < 5)
                {
                    _cellVoltageList.Add(0);
                    return false;
                }

                int voltage = UtilClass.Convert16xTo10x(target[1] + target[2]);

                OutputLogsModel.DebugLog($"セル電圧{cellNumber} (mV) : {voltage}");

                _cellVoltageList.Add(voltage);

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// セル電圧の画像設定
        /// </summary>
        private void SetImageOfCellVoltage(int[] voltageArray)
        {
            ImageSourceConverter converter = new ImageSourceConverter();
            string baseImagUrl = DefineClass.ResourcesImageUrlBase + "img_battery_cell_";
            string imageExtension = ".png";

            // One panel is built per voltage: a 26×64 gauge image above a 1-based cell number,
            // each panel 6 px from the previous one. The panels are appended to the container that
            // SetInitBatteryControl cleared.
            for (int i = 0; i < voltageArray.Length; i++)
            {
                StackPanel sp = new StackPanel();
                sp.Orientation = System.Windows.Controls.Orientation.Vertical;
                sp.Margin = new System.Windows.Thickness(6, 0, 0, 0);

                Image img = new Image();
                img.Width = 26;
                img.Height = 64;
                img.Source = (ImageSource)converter.ConvertFromString(baseImagUrl + GetCellVoltageGage(voltageArray[i]) + imageExtension);

                sp.Children.Add(img);

                TextBlock tb = new TextBlock();
                tb.FontWeight = FontWeights.SemiBold;
                tb.Text = (i + 1).ToString();

                sp.Children.Add(tb);

                _ucXaml.BatteryCellVoltage.Children.Add(sp);
            }

            return;
        }

        private string GetCellVoltageGage(int voltage)
        {
            // The gauge steps run from 0 to 12. Below 1000 mV gives 0, below 3200 gives 1 and
            // below 3460 gives 2. From 3460 up to 3999 mV, each 60 mV adds one step: 3460 gives 3,
            // 3520 gives 4 and 3999 gives 3 + 539 / 60 = 11. 4000 mV or more gives 12.
            if (voltage < 1000) return "0";
            else if (voltage < 3200) return "1";
            else if (voltage < 3460) return "2";
            else if (voltage >= 4000) return "12";
            else
            {
                return (3 + (voltage - 3460) / 60).ToString();
            }
        }

        /// <summary>
        /// 最高温度ヒストグラムを表示
        /// </summary>
        private async Task<bool> ShowMaxTemperatureHistogram()
        {
            // 最高温度ヒストグラム データを取得
            bool isBatteryMaxCellTemperature = false;

            // The not-found text is set first, so any early false leaves this message in place of
            // the histogram values.
            _ucXaml.BatteryUsages_BatteryMaxTemperatureHistogramParameter.Text = UtilClass.GetResourcesString("HistoryBatteryMaxTemperatureNotFound");

            // Each of the three reads is surrounded by a check that the history view is still the
            // displayed content; a read that finishes after the user navigated away is not shown.
            if (!(_mainWindow.ContentsBodyArea.Content is HistoryUserControl)) return false;
            isBatteryMaxCellTemperature = await ReadBatteryDictributionOfMaxCellTemperature(SendCommandClass.GetBatteryDistributionOfMaxCellTemperature1And2);
            if (!(_mainWindow.ContentsBodyArea.Content is HistoryUserControl) || !isBatteryMaxCellTemperature) return false;

            isBatteryMaxCellTemperature = await ReadBatteryDictributionOfMaxCellTemperature(SendCommandClass.GetBatteryDistributionOfMaxCellTemperature3And4);
            if (!(_mainWindow.ContentsBodyArea.Content is HistoryUserControl) || !isBatteryMaxCellTemperature) return false;

            isBatteryMaxCellTemperature = await ReadBatteryDictributionOfMaxCellTemperature(SendCommandClass.GetBatteryDistributionOfMaxCellTemperature5And6);
            if (!(_mainWindow.ContentsBodyArea.Content is HistoryUserControl) || !isBatteryMaxCellTemperature) return false;

            // Three successful reads give six section values, two per command.
            if (_distributionOfTemperature == null || _distributionOfTemperature.Count == 0) return false;

            // ゲージを取得
            List<int> histogramData = GetHistogramGage(_distributionOfTemperature);
            if (histogramData == null || histogramData.Count == 0) return false;

            int[] histogramDataArray = histogramData.ToArray();

            // ヒストグラムの値を表示
            _ucXaml.BatteryUsages_BatteryMaxTemperatureHistogramParameter.Text = "";
            // One line is written per section: the label, the 1-based section number, a comma and
            // the gauge, then CRLF. For gauges 0 and 3 this gives the label with "1,0" and then
            // the label with "2,3".
            for (int i = 0; i < histogramDataArray.Length; i++)
            {
                // サブタイトルの表示
                _ucXaml.BatteryUsages_BatteryMaxTemperatureHistogramParameter.Text += UtilClass.GetResourcesString("HistorySubtitleMaxTemperatureHistogram") + (i + 1) + ",";
                _ucXaml.BatteryUsages_BatteryMaxTemperatureHistogramParameter.Text += histogramDataArray[i] + "\r\n";
            }

            // グラフを表示
            GraphClass.ShowHistogram(_ucXaml.MaxTemperatureHistogram, histogramData);

            return true;
        }

        /// <summary>
        /// 最高温度ヒストグラムの読み込み
        /// </summary>
        private async Task<bool> ReadBatteryDictributionOfMaxCellTemperature(string commandText)
        {
            #region 最高温度ヒストグラムを取得

            // The section number comes from the current count, so the three calls log sections 1,2
            // then 3,4 then 5,6.
            int sectionNumber = _distributionOfTemperature.Count + 1;

            byte[] optionList = ConvertOptionTextToByteArray(commandText);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, $"GetBatteryDictributionOfMaxCellTemperature_section{sectionNumber},{sectionNumber + 1}");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return false;

                // Token 2 is the lower-numbered section and token 1 the next one, and they are
                // appended in that order.
                int section1 = UtilClass.Convert16xTo10x(target[2]);
                int section2 = UtilClass.Convert16xTo10x(target[1]);

                OutputLogsModel.DebugLog($"最高温度ヒストグラム 区分{sectionNumber},{sectionNumber + 1} : {section1},{section2}");

                // 最高温度ヒストグラム計算用データを登録
                _distributionOfTemperature.Add(section1);
                _distributionOfTemperature.Add(section2);

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// ゲージの取得
        /// </summary>
        /// <param name="numberOfCycles"></param>
        private List<int> GetHistogramGage(List<int> numberOfCycles)
        {
            #region ゲージを取得

            // ゲージの格納
            List<int> gageList = new List<int>();

            // Each value becomes a gauge from 0 to 12. Zero gives 0. For 1 to 220, value / 20 + 1
            // applies, minus 1 on exact multiples of 20: 1 gives 1, 20 gives 1, 21 gives 2, and
            // 220 gives 11. Values of 221 or more give 12.
            foreach (int value in numberOfCycles)
            {
                int gage = 0;
                if (value == 0)
                {
                    gage = 0;
                }
                else if (value >= 221)
                {
                    gage = 12;
                }
                else
                {
                    gage = value / 20 + 1;
                    if (value % 20 == 0) gage--;
                }

                gageList.Add(gage);
            }

            return gageList;

            #endregion
        }

        /// <summary>
        /// 最大電流ヒストグラムを表示
        /// </summary>
        private async Task<bool> ShowMaxCurrentHistogram()
        {
            // 最大電流ヒストグラム データを取得
            bool isBatteryMaxCurrent = false;

            // Same flow as the temperature histogram, except that the graph is drawn before the
            // text lines are written.
            _ucXaml.BatteryUsages_BatteryMaxCurrentHistogramParameter.Text = UtilClass.GetResourcesString("HistoryBatteryMaxCurrentNotFound");

            if (!(_mainWindow.ContentsBodyArea.Content is HistoryUserControl)) return false;
            isBatteryMaxCurrent = await ReadBatteryDictributionOfMaxCurrent(SendCommandClass.GetBatteryDistributionOfMaxCurrent1And2);
            if (!(_mainWindow.ContentsBodyArea.Content is HistoryUserControl) || !isBatteryMaxCurrent) return false;

            isBatteryMaxCurrent = await ReadBatteryDictributionOfMaxCurrent(SendCommandClass.GetBatteryDistributionOfMaxCurrent3And4);
            if (!(_mainWindow.ContentsBodyArea.Content is HistoryUserControl) || !isBatteryMaxCurrent) return false;

            isBatteryMaxCurrent = await ReadBatteryDictributionOfMaxCurrent(SendCommandClass.GetBatteryDistributionOfMaxCurrent5And6);
            if (!(_mainWindow.ContentsBodyArea.Content is HistoryUserControl) || !isBatteryMaxCurrent) return false;

            if (_distributionOfCurrent == null || _distributionOfCurrent.Count == 0) return false;

            // ゲージを取得
            List<int> histogramData = GetHistogramGage(_distributionOfCurrent);
            if (histogramData == null || histogramData.Count == 0) return false;

            int[] histogramDataArray = histogramData.ToArray();

            // ヒストグラムを表示
            GraphClass.ShowHistogram(_ucXaml.MaxCurrentHistogram, histogramData);

            // ヒストグラムの値を表示
            _ucXaml.BatteryUsages_BatteryMaxCurrentHistogramParameter.Text = "";
            for (int i = 0; i < histogramDataArray.Length; i++)
            {
                _ucXaml.BatteryUsages_BatteryMaxCurrentHistogramParameter.Text += UtilClass.GetResourcesString("HistorySubtitleMaxCurrentHistogram") + (i + 1) + ",";
                _ucXaml.BatteryUsages_BatteryMaxCurrentHistogramParameter.Text += histogramDataArray[i] + "\r\n";
            }

            return true;
        }

        /// <summary>
        /// 最大電流ヒストグラムの読み込み
        /// </summary>
        private async Task<bool> ReadBatteryDictributionOfMaxCurrent(string commandText)
        {
            #region 最大電流ヒストグラムを取得

            // Section numbers are derived from the current list size, as with the temperature
            // histogram.
            int sectionNumber = _distributionOfCurrent.Count + 1;

            byte[] optionList = ConvertOptionTextToByteArray(commandText);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, $"GetBatteryDictributionOfMaxCurrent_section{sectionNumber},{sectionNumber + 1}");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return false;

                int section1 = UtilClass.Convert16xTo10x(target[2]);
                int section2 = UtilClass.Convert16xTo10x(target[1]);

                OutputLogsModel.DebugLog($"最大電流ヒストグラム 区分{sectionNumber},{sectionNumber + 1} : {section1},{section2}");

                // 最大電流ヒストグラム 計算用データを登録
                _distributionOfCurrent.Add(section1);
                _distributionOfCurrent.Add(section2);

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// 故障部位診断
        /// </summary>
        private async Task<bool> IdentifyBatteryFailurePart()
        {
            //　故障部位診断 データを取得
            bool isBatteryFailureDiagnosisData = false;

            // Four reads give eight diagnosis strings, indexes 0 to 7, two per command with token
            // 2 first; the Count guards below all pass after a full set.
            if (!(_mainWindow.ContentsBodyArea.Content is HistoryUserControl)) return false;
            isBatteryFailureDiagnosisData = await ReadFailureDiagnosisData(SendCommandClass.GetBatteryFailureDiagnosisData1And2);
            if (!(_mainWindow.ContentsBodyArea.Content is HistoryUserControl) || !isBatteryFailureDiagnosisData) return false;

            isBatteryFailureDiagnosisData = await ReadFailureDiagnosisData(SendCommandClass.GetBatteryFailureDiagnosisData3And4);
            if (!(_mainWindow.ContentsBodyArea.Content is HistoryUserControl) || !isBatteryFailureDiagnosisData) return false;

            isBatteryFailureDiagnosisData = await ReadFailureDiagnosisData(SendCommandClass.GetBatteryFailureDiagnosisData5And6);
            if (!(_mainWindow.ContentsBodyArea.Content is HistoryUserControl) || !isBatteryFailureDiagnosisData) return false;

            isBatteryFailureDiagnosisData = await ReadFailureDiagnosisData(SendCommandClass.GetBatteryFailureDiagnosisData7And8);
            if (!(_mainWindow.ContentsBodyArea.Content is HistoryUserControl) || !isBatteryFailureDiagnosisData) return false;

            // 故障部位診断　読み出し
            string optionText = string.Empty;
            string firstLetter = string.Empty;
            string secondLetter = string.Empty;
            string letter_bit = string.Empty;

            // SID1判定
            if (_failurePartDiagnosisData.Count < 1) return false;
            optionText = _failurePartDiagnosisData[0];
            // Only the second character of entry 0 is used. It is converted and then turned into a
            // digit string by Convert10xTo2x, and positions 6 and 4 of that string are read, so
            // the string must be at least seven characters long.
            secondLetter = optionText.Substring(1, 1);
            letter_bit = UtilClass.Convert10xTo2x(UtilClass.Convert16xTo10x(secondLetter));
            // Position 6 set to "1" marks a circuit failure and position 4 set to "1" marks a cell
            // failure; both can be set from the same character.
            if (letter_bit.Substring(6, 1).Equals("1"))
            {
                OutputLogsModel.DebugLog("SID1 bit1 = 1 : 回路故障");
                _isCircuitFailure = true;
            }
            if (letter_bit.Substring(4, 1).Equals("1"))
            {
                OutputLogsModel.DebugLog("SID1 bit1 = 3 : セル故障");
                _isCellFailure = true;
            }

            // SID2判定
            if (_failurePartDiagnosisData.Count < 2) return false;
            optionText = _failurePartDiagnosisData[1];
            firstLetter = optionText.Substring(0, 1);
            secondLetter = optionText.Substring(1, 1);
            // For entry 1, a low character of 4 or more, or a high character of 3 or more, marks a
            // cell failure. For example, "3A" sets it twice, because 3 ≥ 3 and A = 10 ≥ 4.
            if (UtilClass.Convert16xTo10x(secondLetter) >= 4)
            {
                OutputLogsModel.DebugLog("SID2 bit0-3 ≧ 4 : セル故障");
                _isCellFailure = true;
            }
            if (UtilClass.Convert16xTo10x(firstLetter) >= 3)
            {
                OutputLogsModel.DebugLog("SID2 bit4-7 ≧ 3 : セル故障");
                _isCellFailure = true;
            }

            // SID4判定
            if (_failurePartDiagnosisData.Count < 4) return false;
            optionText = _failurePartDiagnosisData[3];
            firstLetter = optionText.Substring(0, 1);
            secondLetter = optionText.Substring(1, 1);
            // For entry 3 the limits are 3 for the low character and 8 for the high character, and
            // either one marks a circuit failure.
            if (UtilClass.Convert16xTo10x(secondLetter) >= 3)
            {
                OutputLogsModel.DebugLog("SID4 bit0-3 ≧ 3 : 回路故障");
                _isCircuitFailure = true;
            }
            if (UtilClass.Convert16xTo10x(firstLetter) >= 8)
            {
                OutputLogsModel.DebugLog("SID4 bit4-7 ≧ 8 : 回路故障");
                _isCircuitFailure = true;
            }

            // SID6判定
            if (_failurePartDiagnosisData.Count < 7) return false;
            optionText = _failurePartDiagnosisData[6];
            firstLetter = optionText.Substring(0, 1);
            secondLetter = optionText.Substring(1, 1);
            // For entries 6 and 7, a low character of 4 or more, or an odd high character, marks a
            // circuit failure. For example, "10" matches because 1 is odd, and "24" matches
            // because 4 ≥ 4.
            if (UtilClass.Convert16xTo10x(secondLetter) >= 4 ||
                UtilClass.Convert16xTo10x(firstLetter) % 2 == 1)
            {
                OutputLogsModel.DebugLog("SID6 bit0-4 ≧ 4 : 回路故障");
                _isCircuitFailure = true;
            }

            // SID7判定
            if (_failurePartDiagnosisData.Count < 8) return false;
            optionText = _failurePartDiagnosisData[7];
            firstLetter = optionText.Substring(0, 1);
            secondLetter = optionText.Substring(1, 1);
            if (UtilClass.Convert16xTo10x(secondLetter) >= 4 ||
                UtilClass.Convert16xTo10x(firstLetter) % 2 == 1)
            {
                OutputLogsModel.DebugLog("SID7 bit0-4 ≧ 4 : 回路故障");
                _isCircuitFailure = true;
            }

            ImageSourceConverter converter = new ImageSourceConverter();
            // Only icons whose flag is set change; the others keep the inactive images from
            // SetInitBatteryControl. The warning icon turns on when either flag is set.
            if (_isCellFailure)
            {
                _ucXaml.BatteryFailure_Cell.Source = (ImageSource)converter.ConvertFromString(DefineClass.ResourcesImageUrlBase + "icn_broken_battery.png");
            }

            if (_isCircuitFailure)
            {
                _ucXaml.BatteryFailure_Circuit.Source = (ImageSource)converter.ConvertFromString(DefineClass.ResourcesImageUrlBase + "icn_broken_cpu_active.png");
            }

            if (_isCellFailure ||
                _isCircuitFailure)
            {
                _ucXaml.BatteryFailure_Exclamation.Source = (ImageSource)converter.ConvertFromString(DefineClass.ResourcesImageUrlBase + "icn_exclamation_triangle.png");
            }

            // The text starts with the label and a comma. Then it has either the failure label
            // followed by the cell and/or circuit labels, or the not-found label, and ends with
            // CRLF.
            _ucXaml.BatteryUsages_BatteryFailureParameter.Text = UtilClass.GetResourcesString("HistorySubtitleFailureContent") + ",";
            if (_isCellFailure || _isCircuitFailure)
            {
                _ucXaml.BatteryUsages_BatteryFailureParameter.Text += UtilClass.GetResourcesString("HistoryBatteryFailure");

                if (_isCellFailure)
                {
                    _ucXaml.BatteryUsages_BatteryFailureParameter.Text += UtilClass.GetResourcesString("HistoryCellFailure");
                }

                if (_isCircuitFailure)
                {
                    _ucXaml.BatteryUsages_BatteryFailureParameter.Text += UtilClass.GetResourcesString("HistoryCircuitFailure");
                }
            }
            else
            {
                _ucXaml.BatteryUsages_BatteryFailureParameter.Text += UtilClass.GetResourcesString("HistoryFailureNotFound");
            }
            _ucXaml.BatteryUsages_BatteryFailureParameter.Text += "\r\n";

            return true;
        }

        /// <summary>
        /// 故障部位診断 データの取得
        /// </summary>
        private async Task<bool> ReadFailureDiagnosisData(string commandText)
        {
            #region 故障部位診断データを取得

            // Section numbers follow the list size, so the four calls log sections 1,2 through
            // 7,8.
            int sectionNumber = _failurePartDiagnosisData.Count + 1;

            byte[] optionList = ConvertOptionTextToByteArray(commandText);

            // 送信するコマンドを指定
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, $"GetBatteryFailureDiagnosisData_section{sectionNumber},{sectionNumber + 1}");

            // シリアルポートからコマンドを送信して返信を受け取る
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.PostSendCommandAsync(SendCommandClass.HistoryBatteryBaseCommand, optionList, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                // 返信値を取得
                string responseValue = res.str;

                // フォーマットに従って返信値を変換
                string[] target = UtilClass.GetSplitOption(responseValue, true);

                if (target == null || target.Length < 5)
                    return false;

                OutputLogsModel.DebugLog($"故障診断データ 区分{sectionNumber},{sectionNumber + 1} : {target[2]},{target[1]}");

                // 故障部位診断 計算用データを登録
                _failurePartDiagnosisData.Add(target[2]);
                _failurePartDiagnosisData.Add(target[1]);

                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        #endregion

        #region  部品

        /// <summary>
        /// オプション文言のバイト配列変換
        /// </summary>
        private byte[] ConvertOptionTextToByteArray(string commandText)
        {
            List<byte> byteData = new List<byte>();
            // Apostrophes are removed before splitting, and each token is encoded as one byte. A
            // null split result returns null instead of an empty array.
            string[] target = UtilClass.GetSplitOption(commandText.Replace("'", ""), false);
            if (target == null)
                return null;

            foreach (string str in target)
            {
                byteData.Add(UtilClass.EncodeStringToX16(str));
            }

            return byteData.ToArray();
        }

        #endregion

        #region 履歴クリア機能実装

        /// <summary>
        /// トリップクリア
        /// </summary>
        private void ExecuteTrashCommand(string parameter)
        {
            // The target is kept in a field because the confirmation dialog reports back through
            // OKEvent, which reads it after the user confirms.
            _tripClearTarget = parameter;

            // 確認ダイアログの出現
            Window window = null;
            // A new view model is created on each click and this instance's handlers are attached
            // to it, so each dialog calls back here once per event.
            ConfirmationDialogWindowViewModel vm = _app.GetViewModelAndWindow<ConfirmationDialogWindowViewModel>(new ConfirmationDialogWindowViewModel(), ref window, "ConfirmationDialogMain");
            _confirmationDialogXaml = (ConfirmationDialogWindow)window;
            vm.TitleText = UtilClass.GetResourcesString("HistoryClearSectionDataTitle");
            vm.ExplainText = UtilClass.GetResourcesString("HistoryClearSectionDataExplain");
            vm.CancelEvent += this.CancelEvent;
            vm.OKEvent += this.OKEvent;

            WindowClass.SetMainOverlayVisibility(true);
            // The overlay is turned on before the dialog opens. CancelEvent and OKEvent both hide
            // it again.
            _app.ShowDialogWindow(window);
        }

        /// <summary>
        /// ダイアログのキャンセルイベント
        /// </summary>
        /// <param name="sender"></param>
        public void CancelEvent(object sender)
        {
            WindowClass.SetMainOverlayVisibility(false);
            return;
        }

        /// <summary>
        /// 確認ダイアログのOKイベント
        /// </summary>
        /// <param name="sender"></param>
        public async void OKEvent(object sender)
        {
            WindowClass.SetMainOverlayVisibility(false);

            string commandToSend = string.Empty;
            List<byte> listData = new List<byte>();
            // Only "AFTCount" builds a command and option bytes. For any other target,
            // commandToSend stays empty and listData has no bytes, and both are still passed to
            // GetTripClear.
            switch (_tripClearTarget)
            {
                case "AFTCount":
                    OutputLogsModel.DebugLog(_tripClearTarget + " トリップクリア");
                    commandToSend = SendCommandClass.GetTripClear_AFTCount;
                    listData.Add(UtilClass.EncodeStringToX16("0D"));  //デバイスクラスコード
                    listData.Add(UtilClass.EncodeStringToX16("09"));  //送信
                    listData.Add(UtilClass.EncodeStringToX16("04"));  //4バイトオプション

                    listData.Add(UtilClass.EncodeStringToX16("08"));  //データバイト
                    listData.Add(UtilClass.EncodeStringToX16("00"));  //4バイト目

                    listData.Add(UtilClass.EncodeStringToX16("FF"));  //5バイト目
                    listData.Add(UtilClass.EncodeStringToX16("FF"));  //6バイト目
                    listData.Add(UtilClass.EncodeStringToX16("FF"));  //7バイト目
                    break;
            }

            // The result of the clear is not checked. After the one-second pause the operation
            // info is read again either way, and it updates the AFT, drive count and drive time
            // boxes only for positive values.
            await GetTripClear(commandToSend, listData);

            // 処理に時間がかかる場合があるため、少し間を置く
            await Task.Delay(1000);

            await ReadToolOperationInfo();
        }

        /// <summary>
        /// トリップクリア送信
        /// </summary>
        private async Task<bool> GetTripClear(string command, List<byte> listData)
        {
            #region トリップクリアオプション送信

            // The option post always uses the AFT-count option command, whichever command is
            // passed in. A failed post returns false before the clear command is sent.
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "PostTripClearOption");
            (SerialPortService.CommandStatus status, string errMessage) resp = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostTripClear_AFTCountOption, listData.ToArray(), DefineClass.SendTimeoutMilliseconds);
            if (resp.status != SerialPortService.CommandStatus.OK)
            {
                return false;
            }

            #endregion

            #region 対象のトリップクリア

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetTripClear");
            (SerialPortService.CommandStatus status, string str) res = await _serialPortService.SendHexCommandAsync(command, DefineClass.ReceivedTimeoutMilliseconds);

            // 受信処理が成功した場合
            if (res.status == SerialPortService.CommandStatus.OK)
            {
                OutputLogsModel.DebugLog("トリップクリア");
                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// 説明ボタン
        /// </summary>
        private void ExecuteShowHelpDialogCommand(string parameter)
        {
            // アラートウィンドウ初期化 
            _alertWindow = null;
            Window window = null;

            // アラートウィンドウを作成
            AlertDialogWindowViewModel vm = _app.GetViewModelAndWindow<AlertDialogWindowViewModel>(new AlertDialogWindowViewModel(), ref window, "AlertDialogMain");
            _alertWindow = (AlertDialogWindow)window;

            // The dialog height depends on the saved language and the help topic. An unknown topic
            // opens the dialog with empty title and text and keeps its default height.
            switch (parameter)
            {
                case "ToolOperationInfo":
                    if (_appSaveData.LanguageProperty.Equals("Japanese"))
                    {
                        _alertWindow.Height = 330;
                    }
                    else
                    {
                        _alertWindow.Height = 450;
                    }
                    vm.TitleText = UtilClass.GetResourcesString("HistoryHelpOperationInfo");
                    vm.ExplainText = UtilClass.GetResourcesString("HistoryHelpOperationInfoExplain");
                    break;
                case "ToolProtectSystem":
                    if (_appSaveData.LanguageProperty.Equals("Japanese"))
                    {
                        _alertWindow.Height = 450;
                    }
                    else
                    {
                        _alertWindow.Height = 470;
                    }
                    vm.TitleText = UtilClass.GetResourcesString("HistorySubtitleProtectSystem");
                    vm.ExplainText = UtilClass.GetResourcesString("HistoryHelpProtectSystemExplain");
                    break;
                default:
                    vm.TitleText = string.Empty;
                    vm.ExplainText = string.Empty;
                    break;
            }

            vm.CancelEvent += this.CancelEvent;

            WindowClass.SetMainOverlayVisibility(true);
            _app.ShowDialogWindow(window);
        }

        #endregion
    }
}
