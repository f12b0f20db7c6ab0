/*
 * Drives the theft deterrence PIN setting dialog. It holds the PIN and the check states for the
 * target devices and functions that the window binds to, and it changes the window's controls
 * directly through the window instance it receives in Loaded or Activated. SetInitControl sets the
 * initial control states once, from Loaded or from the first Activated. The OK path first checks
 * the saved failure count and unlock time. It then shows a lock alert, opens a PIN input dialog
 * whose Ok and Cancel events come back here, or closes at once. Callers learn the outcome through
 * OkEvent, raised after Pin is copied from the password box, or through CancelEvent.
 */
using FennoNia.Models;
using FennoNia.Util;
using FennoNia.Views;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Windows;
using System.Windows.Controls;
using static FennoNia.Models.SingletonDataModel;
using static FennoNia.ViewModels.TheftDeterrencePinInputWindowViewModel;

namespace FennoNia.ViewModels
{
    public class TheftDeterrencePinSettingWindowViewModel : BindableBase
    {
        #region フィールド＆プロパティ
        /// <summary>
        /// Window instance handed in by Loaded or Activated; every handler that touches controls
        /// reads it, so none of them may run before one of those has.
        /// </summary>
        private TheftDeterrencePinSettingWindow _windowXaml;

        /// <summary>
        /// Application instance used to create dialog windows together with their view models and
        /// to show them.
        /// </summary>
        private App _app = System.Windows.Application.Current as App;
        /// <summary>
        /// Alert and PIN input windows created in ExecuteOkCommand; kept in typed fields so the
        /// show calls receive the concrete windows.
        /// </summary>
        private AlertDialogWindow _alertDialogXaml;
        private TheftDeterrencePinInputWindow _theftDeterrencePinInputXaml;
        private SingletonDataModel _singletonData => SingletonDataModel.Instance;

        /// <summary>
        /// ツールPIN(暗証番号)
        /// </summary>
        private string _pin;
        /// <summary>
        /// Stays empty until an OK path succeeds; SetInitControl treats an empty value as a
        /// first-time setting and a non-empty one as a PIN to restore into the password box.
        /// </summary>
        public string Pin
        {
            get { return _pin; }
            set { SetProperty(ref _pin, value); }
        }

        /// <summary>
        /// 対象機器：本体 有効・無効状態
        /// </summary>
        private bool _targetDeviceProductIsEnabled;
        /// <summary>
        /// Made true only for the ToolBlack and ToolB_Adapter_Battery machine types by
        /// SetInitControl; every other type disables the product target.
        /// </summary>
        public bool TargetDeviceProductIsEnabled
        {
            get { return _targetDeviceProductIsEnabled; }
            set { SetProperty(ref _targetDeviceProductIsEnabled, value); }
        }

        /// <summary>
        /// 対象機器：本体 チェック
        /// </summary>
        private bool _targetDeviceProductIsChecked;
        /// <summary>
        /// Together with TargetDeviceBatteryIsChecked this decides in ExecuteOkCommand whether a
        /// PIN input dialog is needed and which TitleMode it gets.
        /// </summary>
        public bool TargetDeviceProductIsChecked
        {
            get { return _targetDeviceProductIsChecked; }
            set { SetProperty(ref _targetDeviceProductIsChecked, value); }
        }

        /// <summary>
        /// 対象機器：バッテリー有効・無効状態
        /// </summary>
        private bool _targetDeviceBatteryIsEnabled;
        /// <summary>
        /// SetInitControl sets this true in both of its branches, so the battery target can always
        /// be toggled after initialization.
        /// </summary>
        public bool TargetDeviceBatteryIsEnabled
        {
            get { return _targetDeviceBatteryIsEnabled; }
            set { SetProperty(ref _targetDeviceBatteryIsEnabled, value); }
        }

        /// <summary>
        /// 対象機器：バッテリーチェック
        /// </summary>
        private bool _targetDeviceBatteryIsChecked;
        public bool TargetDeviceBatteryIsChecked
        {
            get { return _targetDeviceBatteryIsChecked; }
            set { SetProperty(ref _targetDeviceBatteryIsChecked, value); }
        }

        /// <summary>
        /// 機能：確認(Verification) チェック
        /// </summary>
        private bool _useFunctionVerificationIsChecked;
        /// <summary>
        /// Reset to false by SetInitControl when Pin is empty.
        /// </summary>
        public bool UseFunctionVerificationIsChecked
        {
            get { return _useFunctionVerificationIsChecked; }
            set { SetProperty(ref _useFunctionVerificationIsChecked, value); }
        }

        /// <summary>
        /// 機能：電池残量タイマー チェック
        /// </summary>
        private bool _useFunctionBatteryTimerIsChecked;
        /// <summary>
        /// Cleared together with its enabled flag when the battery target is unchecked while the
        /// product stays checked, so no timer choice remains without a battery target.
        /// </summary>
        public bool UseFunctionBatteryTimerIsChecked
        {
            get { return _useFunctionBatteryTimerIsChecked; }
            set { SetProperty(ref _useFunctionBatteryTimerIsChecked, value); }
        }

        /// <summary>
        /// TPIN用
        /// 機能：電池残量タイマー 有効・無効状態
        /// </summary>
        private bool _useFunctionBatteryTimerIsEnabled;
        /// <summary>
        /// Turned back on whenever the battery target is checked again.
        /// </summary>
        public bool UseFunctionBatteryTimerIsEnabled
        {
            get { return _useFunctionBatteryTimerIsEnabled; }
            set { SetProperty(ref _useFunctionBatteryTimerIsEnabled, value); }
        }

        /// <summary>
        /// Holds the failure count and unlock time that ExecuteOkCommand checks, and whose count it
        /// resets.
        /// </summary>
        private AppSaveDataModel _appSaveData => AppSaveDataModel.Instance;

        /// <summary>
        /// パスワード表示/非表示 クリック
        /// </summary>
        public DelegateCommand ShowPasswordClick { get; private set; }

        /// <summary>
        /// パスワード表示/非表示 チェック
        /// </summary>
        private bool _showPasswordIsChecked;
        /// <summary>
        /// ExecuteShowPasswordClick reads this to choose which of the two PIN boxes is visible;
        /// PinInputCancel and PinInputOkEvent set it back to false when they mask the PIN.
        /// </summary>
        public bool ShowPasswordIsChecked
        {
            get { return _showPasswordIsChecked; }
            set { SetProperty(ref _showPasswordIsChecked, value); }
        }

        /// <summary>
        /// PIN入力用 非表示部/表示部 テキスト変更通知用
        /// </summary>
        public DelegateCommand<object> VisiblePinInputTextChangedCommand { get; private set; }

        #endregion

        //ロード時
        public DelegateCommand<object> LoadedCommand { get; }
        //アクティブ時
        public DelegateCommand<object> ActivatedCommand { get; }

        //イベント
        public event CancelEventHandler CancelEvent;
        /// <summary>
        /// Subscribers receive this view model as sender; raised by ExecuteCancelCommand and by
        /// PinInputCancel when the failure count is 4 or more.
        /// </summary>
        public delegate void CancelEventHandler(object sender);
        public event OkEventHandler OkEvent;
        /// <summary>
        /// Raised only after Pin has been copied from the password box, so subscribers read the new
        /// value.
        /// </summary>
        public delegate void OkEventHandler(object sender);

        #region Command

        /// <summary>
        /// キャンセルボタンMainメニュー
        /// </summary>
        public DelegateCommand<object> CancelCommand { get; }

        /// <summary>
        /// 閉じるボタン
        /// </summary>
        public DelegateCommand<object> CloseCommand { get; }

        /// <summary>
        /// OKボタン
        /// </summary>
        public DelegateCommand<object> OkCommand { get; }

        #endregion

        /// <summary>
        /// ツール盗難防止PIN設定画面の
        /// </summary>
        public DelegateCommand TargetDeviceProductClick { get; private set; }

        /// <summary>
        /// ツール盗難防止PIN設定画面の
        /// </summary>
        public DelegateCommand TargetDeviceBatteryClick { get; private set; }

        /// <summary>
        /// ツール盗難防止PIN設定画面の
        /// </summary>
        public DelegateCommand<object> PinInputTextChangedCommand { get; private set; }

        /// <summary>
        /// Set by SetInitControl; once true, Activated no longer reinitializes the controls, so a
        /// later reactivation keeps what the user has changed.
        /// </summary>
        private bool _isActivated = false;

        /// <summary>
        /// CancelCommand and CloseCommand share one handler, so closing the window raises
        /// CancelEvent exactly as the cancel button does.
        /// </summary>
        public TheftDeterrencePinSettingWindowViewModel()
        {
            LoadedCommand = new DelegateCommand<object>(Loaded);
            ActivatedCommand = new DelegateCommand<object>(Activated);
            CancelCommand = new DelegateCommand<object>(ExecuteCancelCommand);
            CloseCommand = new DelegateCommand<object>(ExecuteCancelCommand);
            OkCommand = new DelegateCommand<object>(ExecuteOkCommand);

            TargetDeviceProductClick = new DelegateCommand(ExecuteTargetDeviceProductClick);
            TargetDeviceBatteryClick = new DelegateCommand(ExecuteTargetDeviceBatteryClick);
            PinInputTextChangedCommand = new DelegateCommand<object>(ExecutePinInputTextChangedCommand);
            VisiblePinInputTextChangedCommand = new DelegateCommand<object>(ExecuteVisiblePinInputTextChangedCommand);
            ShowPasswordClick = new DelegateCommand(ExecuteShowPasswordClick);
        }

        #region Public

        /// <summary>
        /// Expects the window itself as the command parameter and fixes which radio button and
        /// toggle grids are shown before the states are initialized.
        /// </summary>
        public void Loaded(object x)
        {
            _windowXaml = (TheftDeterrencePinSettingWindow)x;

            //UI調整
            _windowXaml.TargetDeviceWithoutRadioButton.Visibility = Visibility.Collapsed;
            _windowXaml.TargetDeviceWithRadioButton.Visibility = Visibility.Visible;
            _windowXaml.UseFunctionWithoutVerificationToggleButtonGrid.Visibility = Visibility.Collapsed;

            // With the XGT adaptor the grid without the timer toggle is shown; otherwise the grid
            // with the toggle is shown instead.
            if (_singletonData.IsXgtAdaptorProperty)
            {
                _windowXaml.UseFunctionWithoutTimerToggleButtonGrid.Visibility = Visibility.Visible;
                _windowXaml.UseFunctionWithToggleButtonGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                // The window height grows by 74 only in this branch, where the grid with the timer
                // toggle is made visible.
                _windowXaml.Height += 74;
                _windowXaml.UseFunctionWithoutTimerToggleButtonGrid.Visibility = Visibility.Collapsed;
                _windowXaml.UseFunctionWithToggleButtonGrid.Visibility = Visibility.Visible;
            }

            // This sets _isActivated, so an Activated that arrives after Loaded returns at once.
            SetInitControl();
        }

        public void Activated(object x)
        {
            // Only an activation before initialization has run does any work; it takes the window
            // from its own parameter because Loaded may not have supplied it yet.
            if (_isActivated) return;
            _windowXaml = (TheftDeterrencePinSettingWindow)x;
            SetInitControl();
        }

        private void SetInitControl()
        {
            // An empty Pin means nothing has been chosen yet, so defaults are applied; otherwise
            // the earlier PIN and check states are restored.
            if (string.IsNullOrEmpty(Pin))
            {
                _windowXaml.PasswordBoxPin.Password = string.Empty;

                //ツールが黒かDAスライドバット黒の時は対象機器本体 非レ選択可
                if ((_singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolBlack) ||
                    (_singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolB_Adapter_Battery))
                {
                    // The product target starts checked and usable only for these two machine
                    // types; any other type gets an unchecked, disabled product target with faded
                    // text.
                    TargetDeviceProductIsChecked = true;
                    TargetDeviceProductIsEnabled = true;
                    _windowXaml.ToolUseImage.Visibility = Visibility.Visible;
                    _windowXaml.TargetDeviceProductText.Opacity = 1;
                }
                else
                {
                    TargetDeviceProductIsChecked = false;
                    TargetDeviceProductIsEnabled = false;
                    _windowXaml.ToolUseImage.Visibility = Visibility.Collapsed;
                    //1.1.3.3 本体のタイトルを薄くする
                    _windowXaml.TargetDeviceProductText.Opacity = 0.5;
                }
                // The battery target always starts checked and enabled here, so at least one
                // target is selected from the start.
                TargetDeviceBatteryIsChecked = true;
                TargetDeviceBatteryIsEnabled = true;
                _windowXaml.BatteryUseImage.Visibility = Visibility.Visible;

                // Both functions start off; the timer toggle starts enabled because the battery
                // target is checked.
                UseFunctionVerificationIsChecked = false;
                UseFunctionBatteryTimerIsChecked = false;
                UseFunctionBatteryTimerIsEnabled = true;

                // OK stays disabled until the password box holds exactly four characters, as
                // checked in ExecutePinInputTextChangedCommand.
                _windowXaml.OKButton.IsEnabled = false;
                _windowXaml.OKButton.IsDefault = false;
            }
            else
            {
                // The check states are left as they were set before; only the images for checked
                // targets are made visible.
                _windowXaml.PasswordBoxPin.Password = Pin;

                //ツールが黒かDAスライドバット黒の時は対象機器本体 非レ選択可
                if ((_singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolBlack) ||
                    (_singletonData.ConnectMachineTypeProperty == ConnectMachineType.ToolB_Adapter_Battery))
                {
                    TargetDeviceProductIsEnabled = true;
                }
                else
                {
                    TargetDeviceProductIsEnabled = false;
                }

                //XMLから設定したときはファイルの中身に任せる
                if (TargetDeviceProductIsChecked)
                    _windowXaml.ToolUseImage.Visibility = Visibility.Visible;

                if (TargetDeviceBatteryIsChecked)
                    _windowXaml.BatteryUseImage.Visibility = Visibility.Visible;

                TargetDeviceBatteryIsEnabled = true;

                // A PIN already exists, so OK is enabled without the four-character check.
                _windowXaml.OKButton.IsEnabled = true;
            }
            _isActivated = true;
        }

        #endregion Public

        #region Execute

        /// <summary>
        /// A null parameter is ignored; CancelEvent is raised before the window passed as the
        /// parameter is closed.
        /// </summary>
        private void ExecuteCancelCommand(object x)
        {
            if (x == null) return;
            CancelEvent(this);
            Window window = (Window)x;
            SystemCommands.CloseWindow(window);
        }

        /// <summary>
        /// The parameter is this setting window, which is closed directly when no further PIN input
        /// is needed.
        /// </summary>
        private void ExecuteOkCommand(object x)
        {
            if (x == null) return;

            //ロック中かどうか
            if (_appSaveData.PinSetFaildCountProperty >= 4 && _appSaveData.PinSetUnlockDateProperty >= UtilClass.GetNowDateTime())
            {
                // Locked means at least 4 recorded failures and an unlock time that is now or
                // later; for example, a count of 4 with the unlock time an hour ahead shows this
                // alert, while a count of 3 never does.
                Window alertDialogMainWindow = null;
                AlertDialogWindowViewModel alertDialogMainVm = _app.GetViewModelAndWindow(new AlertDialogWindowViewModel(), ref alertDialogMainWindow, "AlertDialogMain");
                _alertDialogXaml = (AlertDialogWindow)alertDialogMainWindow;

                //タイトル文字列 ロック中は確認できません。
                alertDialogMainVm.TitleText = UtilClass.GetResourcesString("PinInputEntryLocked");
                //説明文字列 不正にパスワードを設定した為、24時間パスワードの設定が出来ません。
                alertDialogMainVm.ExplainText = UtilClass.GetResourcesString("PinInputEntryLockedExplain");

                // The alert's cancel handler only checks for null, so dismissing the alert leaves
                // this window open with nothing changed.
                alertDialogMainVm.CancelEvent += new AlertDialogWindowViewModel.CancelEventHandler(CheckFaildCountEvent);

                // Shown with this setting window as its owner.
                _app.ShowDialogSetOwnerWindow(_alertDialogXaml, _windowXaml);
            }
            else
            {
                // Once the unlock time lies in the past the failure count is set back to 0,
                // whatever its value was.
                if (_appSaveData.PinSetUnlockDateProperty < UtilClass.GetNowDateTime())
                {
                    _appSaveData.PinSetFaildCountProperty = 0;
                }

                //ツールPIN(暗証番号)を入力して設定か CIPを入力して解除 という動作だけだったため
                //ツールPIN(暗証番号)を入力して設定か CIPを入力して解除 か TIPを入力して解除 に切り替わった場合、ここに入力を挟む

                //ツールにPINが設定されていて、
                //対象機器バッテリーのPINは設定されていない かつ
                //対象機器本体にチェックが入っているときも　PIN変更は通る
                //対象機器バベリーのPINは設定されていて　　　 　　　かつ
                //対象機器本体にチェックが入っているとき　　 　　　も　PIN変更は通る

                if ((!_singletonData.CollationStatus.Equals(CollationStatusType.None)) &&
                    ((_singletonData.CollationStatus.Equals(CollationStatusType.C_PIN_Tool) && TargetDeviceBatteryIsChecked) ||
                    (_singletonData.CollationStatus.Equals(CollationStatusType.C_PIN_Battery) && TargetDeviceProductIsChecked) ||
                    (_singletonData.CollationStatus.Equals(CollationStatusType.T_PIN) && TargetDeviceProductIsChecked)))
                {
                    // A PIN input step runs only when a collation status other than None matches
                    // the checked target: C_PIN_Tool with the battery checked, or C_PIN_Battery or
                    // T_PIN with the product checked; every other case takes the direct-close
                    // branch below.
                    Window theftDeterrencePinInputMainWindow = null;
                    TheftDeterrencePinInputWindowViewModel theftDeterrencePinInputMainVm = _app.GetViewModelAndWindow(new TheftDeterrencePinInputWindowViewModel(), ref theftDeterrencePinInputMainWindow, "TheftDeterrencePinInputMain");
                    _theftDeterrencePinInputXaml = (TheftDeterrencePinInputWindow)theftDeterrencePinInputMainWindow;

                    // Both outcomes of the input dialog come back to PinInputCancel or
                    // PinInputOkEvent, which finish or reopen this window.
                    theftDeterrencePinInputMainVm.CancelEvent += new TheftDeterrencePinInputWindowViewModel.CancelEventHandler(PinInputCancel);
                    theftDeterrencePinInputMainVm.OkEvent += new TheftDeterrencePinInputWindowViewModel.OkEventHandler(PinInputOkEvent);

                    // TitleMode follows the checked targets. Both checked gives Product_Battery.
                    // Product alone or battery alone also gives Product_Battery when the compared
                    // battery PIN value equals ToolCPinVaueProperty, and otherwise gives Product
                    // or Battery.
                    theftDeterrencePinInputMainVm.PinMode = ModeType.PinSet;
                    if (TargetDeviceProductIsChecked && TargetDeviceBatteryIsChecked)
                    {
                        theftDeterrencePinInputMainVm.TitleMode = TitleModeType.Product_Battery;
                    }
                    else if (TargetDeviceProductIsChecked)
                    {
                        // Which battery value is compared depends on the flags: with the T flag
                        // set and the C flag not set, BatteryPinVaueProperty is used; in every
                        // other case BatteryCPinVaueProperty is used.
                        if (!UtilClass.IsBatteryCpinFlag(_singletonData.BatteryPinFlagProperty) &&
                            UtilClass.IsBatteryTpinFlag(_singletonData.BatteryPinFlagProperty))
                        {
                            if (_singletonData.BatteryPinVaueProperty.Equals(_singletonData.ToolCPinVaueProperty))
                            {
                                theftDeterrencePinInputMainVm.TitleMode = TitleModeType.Product_Battery;
                            }
                            else
                            {
                                //本体PIN解除専用
                                theftDeterrencePinInputMainVm.TitleMode = TitleModeType.Product;
                            }
                        }
                        else if (_singletonData.BatteryCPinVaueProperty.Equals(_singletonData.ToolCPinVaueProperty))
                        {
                            theftDeterrencePinInputMainVm.TitleMode = TitleModeType.Product_Battery;
                        }
                        else
                        {
                            //本体PIN解除専用
                            theftDeterrencePinInputMainVm.TitleMode = TitleModeType.Product;
                        }
                    }
                    else if (TargetDeviceBatteryIsChecked)
                    {
                        // Same comparison as in the product-only branch, except that unequal
                        // values give Battery instead of Product.
                        if (!UtilClass.IsBatteryCpinFlag(_singletonData.BatteryPinFlagProperty) && 
                            UtilClass.IsBatteryTpinFlag(_singletonData.BatteryPinFlagProperty))
                        {
                            if (_singletonData.BatteryPinVaueProperty.Equals(_singletonData.ToolCPinVaueProperty))
                            {
                                theftDeterrencePinInputMainVm.TitleMode = TitleModeType.Product_Battery;
                            }
                            else
                            {
                                theftDeterrencePinInputMainVm.TitleMode = TitleModeType.Battery;
                            }
                        }
                        else if (_singletonData.BatteryCPinVaueProperty.Equals(_singletonData.ToolCPinVaueProperty))
                        {
                            theftDeterrencePinInputMainVm.TitleMode = TitleModeType.Product_Battery;
                        }
                        else
                        {
                            theftDeterrencePinInputMainVm.TitleMode = TitleModeType.Battery;
                        }
                    }
                    else
                    {
                        //対象機器
                        theftDeterrencePinInputMainVm.TitleMode = TitleModeType.None;
                    }
                    // What happens to this window next is decided by the input dialog's events.
                    _app.ShowDialogWindow(_theftDeterrencePinInputXaml);
                }
                else
                {
                    // No PIN input is needed. The window is closed first, then Pin is taken from
                    // the password box and OkEvent is raised, so subscribers see the new value.
                    Window window = (Window)x;
                    SystemCommands.CloseWindow(window);

                    Pin = _windowXaml.PasswordBoxPin.Password;

                    OkEvent(this);
                }
            }
        }

        //アラートダイアログロック画面 OKボタン
        private void CheckFaildCountEvent(object x)
        {
            // Returning without any action keeps the setting window as it was after the lock alert
            // closes.
            if (x == null) return;
        }

        private void PinInputCancel(object x)
        {
            if (x == null) return;
            // At 4 or more failures the setting is abandoned: this window closes and CancelEvent
            // is raised. Below that, the PIN is masked again and this window is shown so the user
            // can continue.
            if (_appSaveData.PinSetFaildCountProperty >= 4)
            {
                //PIN変更中止画面が表示された場合
                SystemCommands.CloseWindow(_windowXaml);

                CancelEvent(this);
            }
            else
            {
                //PIN変更中止画面で「いいえ」を選択した場合
                _windowXaml.PasswordBoxPin.Visibility = Visibility.Visible;
                _windowXaml.VisiblePasswordBoxPin.Visibility = Visibility.Collapsed;
                ShowPasswordIsChecked = false;
                _windowXaml.Show();
            }
        }

        /// <summary>
        /// The input dialog was confirmed. The PIN is masked, this window is closed, then Pin is
        /// copied and OkEvent raised, the same ending order as the direct OK path.
        /// </summary>
        private void PinInputOkEvent(object x)
        {
            if (x == null) return;
            //パスワード表示を消す
            _windowXaml.PasswordBoxPin.Visibility = Visibility.Visible;
            _windowXaml.VisiblePasswordBoxPin.Visibility = Visibility.Collapsed;
            ShowPasswordIsChecked = false;

            SystemCommands.CloseWindow(_windowXaml);

            Pin = _windowXaml.PasswordBoxPin.Password;

            OkEvent(this);
        }

        /// <summary>
        /// 対象機器本体ラベルクリック処理
        /// </summary>
        private void ExecuteTargetDeviceProductClick()
        {
            // If the product ends up unchecked while the battery is also unchecked, the product is
            // checked again, so this click cannot clear both targets; the tool image is hidden
            // only when the battery stays checked.
            if (TargetDeviceProductIsChecked)
            {
                _windowXaml.ToolUseImage.Visibility = Visibility.Visible;
            }
            else
            {
                if (!TargetDeviceBatteryIsChecked)
                {
                    TargetDeviceProductIsChecked = true;
                }
                else
                    _windowXaml.ToolUseImage.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 対象機器バッテリーラベルクリック処理
        /// </summary>
        private void ExecuteTargetDeviceBatteryClick()
        {
            // Checking the battery turns the timer function back on. Unchecking it while the
            // product is checked disables and clears the timer. Unchecking it with the product
            // also unchecked checks the battery again.
            if (TargetDeviceBatteryIsChecked)
            {
                UseFunctionBatteryTimerIsEnabled = true;
                _windowXaml.BatteryUseImage.Visibility = Visibility.Visible;
            }
            else
            {
                if (!TargetDeviceProductIsChecked)
                {
                    TargetDeviceBatteryIsChecked = true;
                }
                else
                {
                    UseFunctionBatteryTimerIsEnabled = false;
                    UseFunctionBatteryTimerIsChecked = false;
                    _windowXaml.BatteryUseImage.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// ツール盗難防止PIN設定画面の
        /// ツールPIN(暗証番号)のテキストボタンのテキストが変更されたら
        /// </summary>
        /// <param name="x"></param>
        private void ExecutePinInputTextChangedCommand(object x)
        {
            // The parameter must be the PasswordBox. OK is enabled and made default only at
            // exactly four characters, so "123" or "12345" leaves it disabled and "1234" enables
            // it.
            PasswordBox passwordBox = (PasswordBox)x;
            //整合が取れた時はOKボタンを活性化する。
            if (passwordBox.Password.Length == 4)
            {
                _windowXaml.OKButton.IsEnabled = true;
                _windowXaml.OKButton.IsDefault = true;
            }
            else
            {
                _windowXaml.OKButton.IsEnabled = false;
                _windowXaml.OKButton.IsDefault = false;
            }
        }

        /// <summary>
        /// ツール盗難防止PIN設定画面の
        /// ツールPIN(暗証番号) 非表示部/表示部のテキストボタンのテキストが変更されたら
        /// </summary>
        /// <param name="x"></param>
        private void ExecuteVisiblePinInputTextChangedCommand(object x)
        {
            // Mirrors the visible text box into the hidden password box, which is the only source
            // the OK paths read for Pin.
            TextBox textBox = (TextBox)x;
            _windowXaml.PasswordBoxPin.Password = textBox.Text;
        }

        /// <summary>
        /// PIN入力用 パスワード表示ボタンのクリック処理
        /// </summary>
        private void ExecuteShowPasswordClick()
        {
            // Showing copies the current password into the visible box. Hiding copies nothing
            // back, because edits in the visible box are already mirrored on each change by
            // ExecuteVisiblePinInputTextChangedCommand.
            if (ShowPasswordIsChecked)
            {
                _windowXaml.PasswordBoxPin.Visibility = Visibility.Collapsed;
                _windowXaml.VisiblePasswordBoxPin.Visibility = Visibility.Visible;
                _windowXaml.VisiblePasswordBoxPin.Text = _windowXaml.PasswordBoxPin.Password;
            }
            else
            {
                _windowXaml.PasswordBoxPin.Visibility = Visibility.Visible;
                _windowXaml.VisiblePasswordBoxPin.Visibility = Visibility.Collapsed;
            }
        }

        #endregion Execute
    }
}
