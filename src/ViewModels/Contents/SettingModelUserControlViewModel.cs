/*
 * Backs the setting-mode screen. Each time the view loads, it works out the current mode text and
 * which of the three setting buttons are enabled from the device state in SingletonDataModel, then
 * asks the main window to show the matching info panel. Each button opens a dialog and waits for
 * it to close. Only on OK does it pass a chain of device calls to
 * WindowClass.WriteAndShowResultAsync, together with a check on SingletonDataModel and SetDisplay,
 * which redraws the screen. Dialog outcomes travel through the one _isDialogOk field, which the
 * dialogs' OK and cancel events set, so every dialog of this view model shares it.
 */
using FennoNia.Models;
using FennoNia.Util;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Threading.Tasks;
using System.Windows;
using static FennoNia.Models.SingletonDataModel;

namespace FennoNia.ViewModels.Contents
{
    /// <summary>
    /// 設定モード画面のバインディングモデルクラスです。
    /// </summary>
    public class SettingModelUserControlViewModel : BindableBase
    {
        #region フィールド

        /// <summary>
        /// アプリケーションクラスのオブジェクト
        /// </summary>
        private App _app = Application.Current as App;

        /// <summary>
        /// モデル
        /// </summary>
        private SingletonDataModel _singletonData => SingletonDataModel.Instance;

        /// <summary>
        /// ダイアログの結果(OKで閉じた場合true)
        /// </summary>
        private bool _isDialogOk = false;

        #endregion

        #region プロパティ

        /// <summary>
        /// 現在の動作モードのプロパティ
        /// </summary>
        private string _opModeText = "";
        public string OpModeText
        {
            get { return _opModeText; }
            // SetProperty from Prism stores the value and raises the change notification only when
            // the value actually differs.
            set { SetProperty(ref _opModeText, value); }
        }

        /// <summary>
        /// 工具PIN設定 有効・無効状態
        /// </summary>
        private bool _toolPinIsEnabled;
        public bool ToolPinIsEnabled
        {
            get { return _toolPinIsEnabled; }
            set { SetProperty(ref _toolPinIsEnabled, value); }
        }

        /// <summary>
        /// バッテリPIN設定 有効・無効状態
        /// </summary>
        private bool _batteryPinIsEnabled;
        public bool BatteryPinIsEnabled
        {
            get { return _batteryPinIsEnabled; }
            set { SetProperty(ref _batteryPinIsEnabled, value); }
        }

        /// <summary>
        /// バッテリタイマー設定 有効・無効状態
        /// </summary>
        private bool _batteryTimerIsEnabled;
        public bool BatteryTimerIsEnabled
        {
            get { return _batteryTimerIsEnabled; }
            set { SetProperty(ref _batteryTimerIsEnabled, value); }
        }

        #endregion

        #region コマンド

        /// <summary>
        /// XAMLの読込完了時の実行コマンド
        /// </summary>
        public DelegateCommand<object> LoadedCommand { get; }

        /// <summary>
        /// 動作モード変更のコマンド
        /// </summary>
        public DelegateCommand<string> OpModeChangeCommand { get; }

        /// <summary>
        /// 工具PIN設定のコマンド
        /// </summary>
        public DelegateCommand ToolPinCommand { get; }

        /// <summary>
        /// バッテリPIN設定のコマンド
        /// </summary>
        public DelegateCommand BatteryPinCommand { get; }

        /// <summary>
        /// バッテリタイマー設定のコマンド
        /// </summary>
        public DelegateCommand BatteryTimerCommand { get; }

        #endregion

        public SettingModelUserControlViewModel()
        {
            // The constructor only wires the commands; the screen state is first computed when
            // LoadedCommand runs.
            LoadedCommand = new DelegateCommand<object>(Loaded);
            OpModeChangeCommand = new DelegateCommand<string>(ExecuteOpModeChangeCommand);
            ToolPinCommand = new DelegateCommand(ExecuteToolPinCommand);
            BatteryPinCommand = new DelegateCommand(ExecuteBatteryPinCommand);
            BatteryTimerCommand = new DelegateCommand(ExecuteBatteryTimerCommand);
        }

        #region メソッド

        /// <summary>
        /// 画面が表示されたタイミングで発生
        /// </summary>
        /// <param name="x">SettingModelUserControlオブジェクト</param>
        public void Loaded(object x)
        {
            // This runs on every load of the view, so the screen always reflects the shared model
            // at that moment, not at construction.
            SetDisplay();
        }

        /// <summary>
        /// 現在の動作モードとその設定を表示します。
        /// Navigation only marks the tab, so the panel of the current mode is shown here through
        /// the main window's tab commands.
        /// </summary>
        private void SetDisplay()
        {
            // With no mode, the placeholder text is shown. Otherwise the resource key is built
            // from the enum name; for example, Interlocking becomes SettingModeOpModeInterlocking,
            // so renaming an OpModeType member needs a matching resource key.
            OpModeText = UtilClass.GetResourcesString(_singletonData.OpModeTypeProperty == OpModeType.None ? "HistoryDefaultText" : "SettingModeOpMode" + _singletonData.OpModeTypeProperty);

            // 機器がある場合だけ設定できる。バッテリのPINとタイマーは連動モードでのみ読み込まれる
            bool isBattery = _singletonData.OpModeTypeProperty == OpModeType.Interlocking
                && (_singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolA_Adapter_Battery
                || _singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolB_Adapter_Battery
                || _singletonData.ConnectMachineTypeProperty == ConnectMachineType.Adapter_Battery);
            // The tool PIN depends only on a ToolA or ToolB being in the combination, not on the
            // mode. None, Adapter, Adapter_Battery and ToolBlack all disable it.
            ToolPinIsEnabled = _singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolA_Adapter_Battery
                || _singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolB_Adapter_Battery
                || _singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolA_Adapter
                || _singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolB_Adapter;
            BatteryPinIsEnabled = isBattery;
            // Example: Interlocking with Adapter_Battery over an XGT adapter enables the battery
            // PIN but disables the timer.
            BatteryTimerIsEnabled = isBattery && !_singletonData.IsXgtAdaptorProperty;

            MainWindowViewModel mainVm = WindowClass.GetMainViewModel();
            // None and Interlocking both fall through to the app-mode panel; only the two single
            // modes show the single-mode panel.
            if (_singletonData.OpModeTypeProperty == OpModeType.SingleNoParameters
                || _singletonData.OpModeTypeProperty == OpModeType.SingleParameters)
            {
                mainVm.ShowSingleModeInfoCommand.Execute(null);
            }
            else
            {
                mainVm.ShowAppModeInfoCommand.Execute(null);
            }
        }

        /// <summary>
        /// 動作モード変更ボタン押下時の処理
        /// </summary>
        /// <param name="parameter">変更後の動作モード(OpModeTypeの名前)</param>
        private async void ExecuteOpModeChangeCommand(string parameter)
        {
            // The parameter must be an exact, case-sensitive OpModeType member name. Anything else
            // makes Enum.Parse throw inside this async void method.
            OpModeType opMode = Enum.Parse<OpModeType>(parameter);
            MainWindowViewModel mainVm = WindowClass.GetMainViewModel();

            // WriteAppModeと同じく、応答がOKの場合に動作モードを更新してから読み直す
            await WindowClass.WriteAndShowResultAsync(async () =>
            {
                // The shared model changes only after the device accepted the write. If the write
                // fails, the old mode stays and false is returned.
                if (!await mainVm.WriteOpMode(opMode)) return false;
                _singletonData.OpModeTypeProperty = opMode;
                // The second delegate always returns true, so a mode change is judged only by the
                // write result. SetDisplay then redraws with the new mode and switches the info
                // panel.
                return true;
            },
            () => true, SetDisplay);
        }

        /// <summary>
        /// 工具PIN設定ボタン押下時の処理
        /// </summary>
        private async void ExecuteToolPinCommand()
        {
            Window window = null;
            // The dialog and its view model are created fresh on every press; the window comes
            // back through the ref argument.
            SettingModePinSettingWindowViewModel pinVm = _app.GetViewModelAndWindow(new SettingModePinSettingWindowViewModel(), ref window, "SettingModePinSettingMain");
            pinVm.NowPin = string.Empty;
            pinVm.NewPin = string.Empty;
            // The handlers are attached to this new view model only, so presses never stack
            // handlers on one dialog.
            pinVm.OkEvent += new SettingModePinSettingWindowViewModel.OkEventHandler(DialogOkEvent);
            pinVm.CancelEvent += new SettingModePinSettingWindowViewModel.CancelEventHandler(DialogCancelEvent);
            // Closing or cancelling without OK ends here, and nothing is sent to the device.
            if (!await ShowDialogAsync(window)) return;

            // 入力された現在のPINで照合してから新しいPINを書き込む
            MainWindowViewModel mainVm = WindowClass.GetMainViewModel();
            // The && chain short-circuits. If the typed current PIN fails collation,
            // WriteProductPin is never called. The check holds only once the stored tool C-PIN
            // equals the new PIN.
            await WindowClass.WriteAndShowResultAsync(async () =>
                await mainVm.CollateProductPin(pinVm.NowPin) && await mainVm.WriteProductPin(pinVm.NewPin),
                () => _singletonData.ToolCPinVaueProperty.Equals(pinVm.NewPin), SetDisplay);
        }

        /// <summary>
        /// バッテリPIN設定ボタン押下時の処理
        /// </summary>
        private async void ExecuteBatteryPinCommand()
        {
            Window window = null;
            SettingModeBatteryPinSettingWindowViewModel pinVm = _app.GetViewModelAndWindow(new SettingModeBatteryPinSettingWindowViewModel(), ref window, "SettingModeBatteryPinSettingMain");
            pinVm.NowPin = string.Empty;
            pinVm.NewPin = string.Empty;
            pinVm.OkEvent += new SettingModeBatteryPinSettingWindowViewModel.OkEventHandler(DialogOkEvent);
            pinVm.CancelEvent += new SettingModeBatteryPinSettingWindowViewModel.CancelEventHandler(DialogCancelEvent);
            if (!await ShowDialogAsync(window)) return;

            MainWindowViewModel mainVm = WindowClass.GetMainViewModel();
            // Same pattern for the battery: collate with the typed current PIN, write the new
            // C-PIN, then check that the stored battery C-PIN matches.
            await WindowClass.WriteAndShowResultAsync(async () =>
                await mainVm.CollateBatteryCPin(pinVm.NowPin) && await mainVm.WriteBatteryCPin(pinVm.NewPin),
                () => _singletonData.BatteryCPinVaueProperty.Equals(pinVm.NewPin), SetDisplay);
        }

        /// <summary>
        /// バッテリタイマー設定ボタン押下時の処理
        /// </summary>
        private async void ExecuteBatteryTimerCommand()
        {
            Window window = null;
            SettingModeBatteryTimerWindowViewModel timerVm = _app.GetViewModelAndWindow(new SettingModeBatteryTimerWindowViewModel(), ref window, "SettingModelBatteryTimerMain");
            // 現在の残り時間と日数。0時間は空欄
            int.TryParse(_singletonData.BatteryTimerValueProperty, out int hours);
            timerVm.NowPin = string.Empty;
            timerVm.TimeTextBoxText = hours > 0 ? hours.ToString() : string.Empty;
            timerVm.DaysTextBoxText = hours > 0 ? UtilClass.ConvertLimitHoursToDays(hours).ToString() : string.Empty;
            timerVm.OkEvent += new SettingModeBatteryTimerWindowViewModel.OkEventHandler(DialogOkEvent);
            timerVm.CancelEvent += new SettingModeBatteryTimerWindowViewModel.CancelEventHandler(DialogCancelEvent);
            if (!await ShowDialogAsync(window)) return;

            // 解除の場合は0時間を書き込む
            int.TryParse(timerVm.TimeTextBoxText, out int newHours);
            // Text that cannot be parsed also yields 0, so it is sent as clearing the timer, the
            // same as ticking the cancel box.
            if (timerVm.TimerCancelChecked) newHours = 0;
            MainWindowViewModel mainVm = WindowClass.GetMainViewModel();
            // The typed PIN is collated first. The check compares the stored timer string with
            // newHours as text, for example "0" after clearing.
            await WindowClass.WriteAndShowResultAsync(async () =>
                await mainVm.CollateBatteryCPin(timerVm.NowPin) && await mainVm.WriteBatteryTimer(newHours),
                () => _singletonData.BatteryTimerValueProperty.Equals(newHours.ToString()), SetDisplay);
        }

        /// <summary>
        /// ダイアログを表示し、閉じられるまで待ちます。
        /// </summary>
        /// <param name="window">ダイアログ</param>
        /// <returns>OKで閉じた場合true</returns>
        private Task<bool> ShowDialogAsync(Window window)
        {
            // The flag is reset before each dialog, so an OK from an earlier dialog cannot count
            // for this one.
            _isDialogOk = false;
            // A lambda is passed instead of the current value, so the field is read when the
            // delegate is called, after the dialog events have had a chance to set it.
            return WindowClass.ShowDialogAsync(window, () => _isDialogOk);
        }

        /// <summary>
        /// ダイアログでOKが押された
        /// </summary>
        public void DialogOkEvent(object sender)
        {
            // Raised by the dialog's view model; this marks the pending dialog as accepted.
            _isDialogOk = true;
        }

        /// <summary>
        /// ダイアログがキャンセルされた
        /// </summary>
        public void DialogCancelEvent(object sender)
        {
            // Raised by the dialog's view model; this keeps the pending dialog counted as not
            // accepted.
            _isDialogOk = false;
        }

        #endregion
    }
}
