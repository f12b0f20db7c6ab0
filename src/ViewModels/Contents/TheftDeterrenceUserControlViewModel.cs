/*
 * Backs the theft-deterrence screen. On load it may first re-read device data, then works out from
 * SingletonDataModel which parts are available (product, battery, PIN setting, timer, owner name)
 * and what status text to show. The three actions follow one pattern. First comes a PIN entry
 * dialog, guarded by the saved failure count and unlock time. Where needed, an editing dialog
 * follows. Finally a chain of device calls goes to WindowClass.WriteAndShowResultAsync, with a
 * check on the shared model and SetDisplay to redraw. The private Is... helpers decide every
 * enable state and write target, and _isDialogOk carries each dialog's outcome from its OK or
 * cancel event.
 */
using FennoNia.Models;
using FennoNia.Util;
using FennoNia.Views.Contents;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Threading.Tasks;
using System.Windows;
using static FennoNia.Models.SingletonDataModel;
using static FennoNia.ViewModels.TheftDeterrencePinInputWindowViewModel;

namespace FennoNia.ViewModels.Contents
{
    /// <summary>
    /// 盗難防止機能画面のバインディングモデルクラスです。
    /// </summary>
    public class TheftDeterrenceUserControlViewModel : BindableBase
    {
        #region フィールド

        /// <summary>
        /// アプリケーションクラスのオブジェクト
        /// </summary>
        private App _app = Application.Current as App;

        /// <summary>
        /// 盗難防止機能画面のオブジェクト
        /// </summary>
        private TheftDeterrenceUserControl _ucXaml;

        /// <summary>
        /// モデル
        /// </summary>
        private SingletonDataModel _singletonData => SingletonDataModel.Instance;

        /// <summary>
        /// モデル
        /// </summary>
        private AppSaveDataModel _appSaveData => AppSaveDataModel.Instance;

        /// <summary>
        /// ダイアログの結果(OKで閉じた場合true)
        /// </summary>
        private bool _isDialogOk = false;

        #endregion

        #region プロパティ

        /// <summary>
        /// 本体のPIN登録状態のプロパティ
        /// </summary>
        private string _productPinText = "";
        public string ProductPinText
        {
            get { return _productPinText; }
            // All display properties go through SetProperty, so bound controls are notified only
            // when a value changes.
            set { SetProperty(ref _productPinText, value); }
        }

        /// <summary>
        /// バッテリのPIN登録状態のプロパティ
        /// </summary>
        private string _batteryPinText = "";
        public string BatteryPinText
        {
            get { return _batteryPinText; }
            set { SetProperty(ref _batteryPinText, value); }
        }

        /// <summary>
        /// バッテリタイマーの残り時間のプロパティ
        /// </summary>
        private string _batteryTimerText = "";
        public string BatteryTimerText
        {
            get { return _batteryTimerText; }
            set { SetProperty(ref _batteryTimerText, value); }
        }

        /// <summary>
        /// 本体の表示 有効・無効状態
        /// </summary>
        private bool _productIsEnabled;
        public bool ProductIsEnabled
        {
            get { return _productIsEnabled; }
            set { SetProperty(ref _productIsEnabled, value); }
        }

        /// <summary>
        /// バッテリの表示 有効・無効状態
        /// </summary>
        private bool _batteryIsEnabled;
        public bool BatteryIsEnabled
        {
            get { return _batteryIsEnabled; }
            set { SetProperty(ref _batteryIsEnabled, value); }
        }

        /// <summary>
        /// PIN設定 有効・無効状態
        /// </summary>
        private bool _pinSettingIsEnabled;
        public bool PinSettingIsEnabled
        {
            get { return _pinSettingIsEnabled; }
            set { SetProperty(ref _pinSettingIsEnabled, value); }
        }

        /// <summary>
        /// バッテリタイマー 有効・無効状態
        /// </summary>
        private bool _batteryTimerIsEnabled;
        public bool BatteryTimerIsEnabled
        {
            get { return _batteryTimerIsEnabled; }
            set { SetProperty(ref _batteryTimerIsEnabled, value); }
        }

        /// <summary>
        /// 所有者名 有効・無効状態
        /// </summary>
        private bool _ownerNameIsEnabled;
        public bool OwnerNameIsEnabled
        {
            get { return _ownerNameIsEnabled; }
            set { SetProperty(ref _ownerNameIsEnabled, value); }
        }

        #endregion

        #region コマンド

        /// <summary>
        /// XAMLの読込完了時の実行コマンド
        /// </summary>
        public DelegateCommand<object> LoadedCommand { get; }

        /// <summary>
        /// PIN設定のコマンド
        /// </summary>
        public DelegateCommand PinSettingCommand { get; }

        /// <summary>
        /// バッテリタイマー設定のコマンド
        /// </summary>
        public DelegateCommand BatteryTimerCommand { get; }

        /// <summary>
        /// 所有者名登録のコマンド
        /// </summary>
        public DelegateCommand OwnerNameCommand { get; }

        #endregion

        public TheftDeterrenceUserControlViewModel()
        {
            // The commands are bound from the view; nothing is read from the device until
            // LoadedCommand runs.
            LoadedCommand = new DelegateCommand<object>(Loaded);
            PinSettingCommand = new DelegateCommand(ExecutePinSettingCommand);
            BatteryTimerCommand = new DelegateCommand(ExecuteBatteryTimerCommand);
            OwnerNameCommand = new DelegateCommand(ExecuteOwnerNameCommand);
        }

        #region メソッド

        /// <summary>
        /// 画面が表示されたタイミングで発生。再読み込み中は機器情報を読み直します。
        /// </summary>
        /// <param name="x">TheftDeterrenceUserControlオブジェクト</param>
        public async void Loaded(object x)
        {
            // The cast throws if the parameter is not this view. The reference is kept because
            // SetDisplay and ExecuteOwnerNameCommand read and write the owner-name text box
            // directly, so Loaded must run before either of them.
            _ucXaml = (TheftDeterrenceUserControl)x;

            // 背景非活性化
            WindowClass.SetReloadButtonIsEnabled(false);
            // データ再取得
            if (WindowClass.IsReloadingInProgress)
            {
                // プログレスダイアログ表示
                WindowClass.NeedNavigateChange = false;
                WindowClass.ShowProgressbarDialog();
                MainWindowViewModel mainVm = WindowClass.GetMainViewModel();
                // The device data is read again into the shared model before anything is
                // displayed.
                bool isReGetData = await mainVm.ReGetDataAsync();
                if (!isReGetData)
                {
                    // If the re-read fails, the progress dialog is closed and the method returns
                    // without SetDisplay, so the screen keeps its previous values.
                    WindowClass.ProceedProgressbar(true);
                    WindowClass.CloseProgressbarDialog();
                    return;
                }
                // 接続機器が変わった場合のメニューを更新
                mainVm.SetEnableMenu();
            }

            // This runs whether or not a reload happened, so on a normal visit the values read at
            // connection time are shown.
            SetDisplay();

            // Closing also enables the reload button again, which ends the reload.
            WindowClass.ProceedProgressbar(true);
            WindowClass.CloseProgressbarDialog();
        }

        /// <summary>
        /// 接続時に読み込んだ機器の状態を表示します。機器が持たない機能は無効にします。
        /// </summary>
        private void SetDisplay()
        {
            // Product and battery parts are enabled by connection alone; their PIN texts also
            // require a registered PIN.
            ProductIsEnabled = IsProductConnected();
            ProductPinText = GetPinStatusText(IsProductPinRegistered());
            BatteryIsEnabled = IsBatteryConnected();
            BatteryPinText = GetPinStatusText(IsBatteryPinRegistered());

            // XGTアダプタの場合はタイマーを読み込まない
            if (IsBatteryConnected() && !_singletonData.IsXgtAdaptorProperty)
            {
                // The timer text is built from both the lock flag and the remaining-hours value
                // read at connection time.
                BatteryTimerText = HistoryUserControlViewModel.GetRemainTimeText(_singletonData.BatteryTimerLockPropertyProperty, _singletonData.BatteryTimerValueProperty);
            }
            else
            {
                BatteryTimerText = UtilClass.GetResourcesString("HistoryDefaultText");
            }

            // The PIN setting dialog always offers the battery, and the timer needs its T-PIN.
            PinSettingIsEnabled = IsBatteryConnected();
            // The timer needs three things: a battery connected, no XGT adapter, and the battery's
            // T-PIN flag set.
            BatteryTimerIsEnabled = IsBatteryConnected() && !_singletonData.IsXgtAdaptorProperty && UtilClass.IsBatteryTpinFlag(_singletonData.BatteryPinFlagProperty);
            // The owner name is editable when the product has a PIN or the battery can hold a
            // name, which are the same two conditions that choose the write targets in
            // ExecuteOwnerNameCommand.
            OwnerNameIsEnabled = IsProductPinRegistered() || IsBatteryOwnerNameRegistrable();

            // バッテリに登録できればバッテリの所有者名、それ以外は本体の所有者名を表示
            string ownerName = IsBatteryOwnerNameRegistrable() ? _singletonData.BatteryOwnerNameProperty : _singletonData.ToolOwnerNameProperty;
            // An empty name is shown as the not-set text. ExecuteOwnerNameCommand maps that text
            // back to an empty name when it checks the result.
            _ucXaml.OwnerNameTextBox.Text = string.IsNullOrEmpty(ownerName) ? UtilClass.GetResourcesString("OwnerNameNoSetting") : ownerName;
        }

        /// <summary>
        /// PIN設定ボタン押下時の処理
        /// </summary>
        private async void ExecutePinSettingCommand()
        {
            // Where a PIN is registered and nothing has been collated, the current PIN is asked
            // first; the setting dialog asks only for a device left uncollated.
            if ((IsProductPinRegistered() || IsBatteryPinRegistered()) && _singletonData.CollationStatus == CollationStatusType.None)
            {
                // A false result, from cancel or lock, aborts before the setting dialog opens.
                if (!await ShowPinInputDialog(ModeType.PinSet)) return;
            }

            Window window = null;
            TheftDeterrencePinSettingWindowViewModel pinSettingVm = _app.GetViewModelAndWindow(new TheftDeterrencePinSettingWindowViewModel(), ref window, "TheftDeterrencePinSettingMain");
            pinSettingVm.OkEvent += new TheftDeterrencePinSettingWindowViewModel.OkEventHandler(DialogOkEvent);
            pinSettingVm.CancelEvent += new TheftDeterrencePinSettingWindowViewModel.CancelEventHandler(DialogCancelEvent);
            // Without OK, nothing is written, not even the subject machine or function.
            if (!await ShowDialogAsync(window)) return;

            // The dialog's values are read only after it has closed with OK.
            string pin = pinSettingVm.Pin;
            bool isProduct = pinSettingVm.TargetDeviceProductIsChecked;
            bool isBattery = pinSettingVm.TargetDeviceBatteryIsChecked;
            // Example with only the product ticked: the subject machine and function are written,
            // the product is collated with its stored C-PIN, and the new PIN is written. The
            // battery clause is true without any call. Collation uses the C-PIN values already in
            // the shared model, not typed input.
            MainWindowViewModel mainVm = WindowClass.GetMainViewModel();

            // 対象機器と機能をアダプタに登録し、対象機器ごとに照合してからPINを書き込む
            await WindowClass.WriteAndShowResultAsync(async () =>
                await mainVm.WriteSubjectMachine(isProduct, isBattery)
                && await mainVm.WriteSubjectFunction(pinSettingVm.UseFunctionVerificationIsChecked, pinSettingVm.UseFunctionBatteryTimerIsChecked)
                && (!isProduct || (await mainVm.CollateProductPin(_singletonData.ToolCPinVaueProperty) && await mainVm.WriteProductPin(pin)))
                && (!isBattery || (await mainVm.CollateBatteryCPin(_singletonData.BatteryCPinVaueProperty) && await mainVm.WriteBatteryCPin(pin))),
                () => (!isProduct || _singletonData.ToolCPinVaueProperty.Equals(pin))
                && (!isBattery || _singletonData.BatteryCPinVaueProperty.Equals(pin)), SetDisplay);
        }

        /// <summary>
        /// バッテリタイマーボタン押下時の処理
        /// </summary>
        private async void ExecuteBatteryTimerCommand()
        {
            // Unlike PIN setting, the timer always asks for a PIN first, whatever the registration
            // or collation state.
            if (!await ShowPinInputDialog(ModeType.BatteryTimer)) return;

            Window window = null;
            TheftDeterrenceBatteryTimerWindowViewModel timerVm = _app.GetViewModelAndWindow(new TheftDeterrenceBatteryTimerWindowViewModel(), ref window, "TheftDeterrenceBatteryTimerMain");
            // 現在の残り時間。0時間は空欄
            int.TryParse(_singletonData.BatteryTimerValueProperty, out int hours);
            // An unparsable or zero value leaves the box blank.
            timerVm.TimeTextBoxText = hours > 0 ? hours.ToString() : string.Empty;
            // The cancel box always starts unchecked.
            timerVm.TimerCancelChecked = false;
            timerVm.OkEvent += new TheftDeterrenceBatteryTimerWindowViewModel.OkEventHandler(DialogOkEvent);
            timerVm.CancelEvent += new TheftDeterrenceBatteryTimerWindowViewModel.CancelEventHandler(DialogCancelEvent);
            if (!await ShowDialogAsync(window)) return;

            // 解除の場合は0時間を書き込む
            int.TryParse(timerVm.TimeTextBoxText, out int newHours);
            // Unparsable text also gives 0, the same as ticking the cancel box.
            if (timerVm.TimerCancelChecked) newHours = 0;
            MainWindowViewModel mainVm = WindowClass.GetMainViewModel();

            // Collation uses the stored battery C-PIN. The check compares the stored timer string
            // with newHours as text, for example "72" or "0".
            await WindowClass.WriteAndShowResultAsync(async () =>
                await mainVm.CollateBatteryCPin(_singletonData.BatteryCPinVaueProperty) && await mainVm.WriteBatteryTimer(newHours),
                () => _singletonData.BatteryTimerValueProperty.Equals(newHours.ToString()), SetDisplay);
        }

        /// <summary>
        /// 所有者名登録ボタン押下時の処理
        /// </summary>
        private async void ExecuteOwnerNameCommand()
        {
            // The PIN dialog comes first; the name is taken from the screen's text box, not from a
            // dialog.
            if (!await ShowPinInputDialog(ModeType.OwnerName)) return;

            // The text box is read directly rather than through a bound property.
            string ownerName = _ucXaml.OwnerNameTextBox.Text;
            // 未設定の表示は空欄として書き込まれる
            string writtenName = ownerName == UtilClass.GetResourcesString("OwnerNameNoSetting") ? string.Empty : ownerName;
            // The targets follow the same rules as OwnerNameIsEnabled: the product only when its
            // PIN is registered, the battery only when it can hold a name.
            bool isProduct = IsProductPinRegistered();
            bool isBattery = IsBatteryOwnerNameRegistrable();
            MainWindowViewModel mainVm = WindowClass.GetMainViewModel();

            // Each clause is skipped when its target is off. The check compares against
            // writtenName, so when the box still shows the not-set text, the stored name is
            // expected to be empty.
            await WindowClass.WriteAndShowResultAsync(async () =>
                (!isProduct || await mainVm.WriteToolOwnerName(ownerName))
                && (!isBattery || await mainVm.WriteBatteryOwnerName(ownerName)),
                () => (!isProduct || _singletonData.ToolOwnerNameProperty.Equals(writtenName))
                && (!isBattery || _singletonData.BatteryOwnerNameProperty.Equals(writtenName)), SetDisplay);
        }

        /// <summary>
        /// PIN入力ダイアログを表示します。ロック中は表示しません。
        /// </summary>
        /// <param name="pinMode">入力モード</param>
        /// <returns>PINが照合できた場合true</returns>
        private async Task<bool> ShowPinInputDialog(ModeType pinMode)
        {
            // ロック中かどうか(TheftDeterrencePinSettingWindowViewModel.ExecuteOkCommandと同じ判定)
            if (_appSaveData.PinSetFaildCountProperty >= 4 && _appSaveData.PinSetUnlockDateProperty >= UtilClass.GetNowDateTime())
            {
                // Locked means 4 or more failures and an unlock moment that has not yet passed; an
                // unlock moment equal to now still counts as locked. Example: 4 failures with
                // unlock one hour ahead shows the alert and returns false without a dialog. With 3
                // failures, the dialog is still shown.
                WindowClass.ShowAlertDialog(UtilClass.GetResourcesString("PinInputEntryLocked"), UtilClass.GetResourcesString("PinInputEntryLockedExplain"));
                return false;
            }

            // ロックの期限を過ぎていれば失敗回数を数え直す
            if (_appSaveData.PinSetUnlockDateProperty < UtilClass.GetNowDateTime())
            {
                // Whenever the unlock moment has passed, the count is cleared before the dialog,
                // whatever its value, so failures from an expired lock are not carried forward.
                _appSaveData.PinSetFaildCountProperty = 0;
            }

            Window window = null;
            TheftDeterrencePinInputWindowViewModel pinInputVm = _app.GetViewModelAndWindow(new TheftDeterrencePinInputWindowViewModel(), ref window, "TheftDeterrencePinInputMain");
            // The mode tells the input dialog which action it is guarding.
            pinInputVm.PinMode = pinMode;
            // 登録済みの機器のPINを入力させる。タイマーはバッテリのPIN
            if (pinMode == ModeType.BatteryTimer || !IsProductPinRegistered())
            {
                // The title choice runs as follows. The timer always asks for the battery PIN, and
                // so does any case without a product PIN. With product and battery PINs it asks
                // for both; with only a product PIN it asks for the product.
                pinInputVm.TitleMode = TitleModeType.Battery;
            }
            else if (IsBatteryPinRegistered())
            {
                pinInputVm.TitleMode = TitleModeType.Product_Battery;
            }
            else
            {
                pinInputVm.TitleMode = TitleModeType.Product;
            }
            pinInputVm.OkEvent += new TheftDeterrencePinInputWindowViewModel.OkEventHandler(DialogOkEvent);
            pinInputVm.CancelEvent += new TheftDeterrencePinInputWindowViewModel.CancelEventHandler(DialogCancelEvent);
            // The result is the dialog's OK flag as read by ShowDialogAsync.
            return await ShowDialogAsync(window);
        }

        /// <summary>
        /// ダイアログを表示し、閉じられるまで待ちます。
        /// </summary>
        /// <param name="window">ダイアログ</param>
        /// <returns>OKで閉じた場合true</returns>
        private Task<bool> ShowDialogAsync(Window window)
        {
            // The shared flag is reset so an earlier dialog's OK cannot carry over.
            _isDialogOk = false;
            // The lambda lets the field be read when the delegate is called, after the OK or
            // cancel events may have changed it.
            return WindowClass.ShowDialogAsync(window, () => _isDialogOk);
        }

        /// <summary>
        /// ダイアログでOKが押された
        /// </summary>
        public void DialogOkEvent(object sender)
        {
            // Set by any of the four dialog view models this screen opens.
            _isDialogOk = true;
        }

        /// <summary>
        /// ダイアログがキャンセルされた(ロック時は2回通知される)
        /// </summary>
        public void DialogCancelEvent(object sender)
        {
            // Setting false twice is harmless, since the result stays false.
            _isDialogOk = false;
        }

        /// <summary>
        /// 本体が接続されているか
        /// </summary>
        private bool IsProductConnected()
        {
            // ToolBlack is not counted as a connected product.
            return _singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolA_Adapter_Battery
                || _singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolB_Adapter_Battery
                || _singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolA_Adapter
                || _singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolB_Adapter;
        }

        /// <summary>
        /// バッテリが接続されているか
        /// </summary>
        private bool IsBatteryConnected()
        {
            // Only combinations ending in Battery count; ToolBlack does not.
            return _singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolA_Adapter_Battery
                || _singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolB_Adapter_Battery
                || _singletonData.ConnectMachineTypeProperty == ConnectMachineType.Adapter_Battery;
        }

        /// <summary>
        /// 本体にPINが登録されているか(C-PINが0000以外)
        /// </summary>
        private bool IsProductPinRegistered()
        {
            // A stored C-PIN of 0000 counts as no PIN, and without a product connected the result
            // is always false.
            return IsProductConnected() && !_singletonData.ToolCPinVaueProperty.Equals("0000");
        }

        /// <summary>
        /// バッテリにPINが登録されているか(C-PINまたはT-PINのフラグ)
        /// </summary>
        private bool IsBatteryPinRegistered()
        {
            // Either the C-PIN or the T-PIN flag counts as registered.
            return IsBatteryConnected()
                && (UtilClass.IsBatteryCpinFlag(_singletonData.BatteryPinFlagProperty) || UtilClass.IsBatteryTpinFlag(_singletonData.BatteryPinFlagProperty));
        }

        /// <summary>
        /// バッテリに所有者名を登録できるか。所有者名はC-PINの登録中だけ保持され、XGTアダプタでは読み込まない
        /// </summary>
        private bool IsBatteryOwnerNameRegistrable()
        {
            // Stricter than IsBatteryPinRegistered: a T-PIN flag alone or an XGT adapter makes
            // this false.
            return IsBatteryConnected() && !_singletonData.IsXgtAdaptorProperty && UtilClass.IsBatteryCpinFlag(_singletonData.BatteryPinFlagProperty);
        }

        /// <summary>
        /// PIN登録状態の表示文字列
        /// </summary>
        private string GetPinStatusText(bool isRegistered)
        {
            // The result is always one of two resource texts; no device value is shown.
            return UtilClass.GetResourcesString(isRegistered ? "TheftDeterrencePinRegistered" : "TheftDeterrencePinNotRegistered");
        }

        #endregion
    }
}
