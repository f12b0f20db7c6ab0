/*
 * Drives a modal PIN entry dialog. It checks a four-character PIN against the PIN values held in
 * the shared SingletonDataModel and reports the outcome to its opener through OkEvent or
 * CancelEvent. The opener sets PinMode and TitleMode before the window's Loaded command runs,
 * because Loaded captures the window and picks the subtitle from those two values. Each OK press
 * first checks a persisted failure counter in AppSaveDataModel, then calls CheckCollation, which
 * compares the entry and advances SingletonDataModel.CollationStatus. CheckReInputMode reads that
 * status to decide whether a second PIN is still needed in combined mode, while the remaining
 * commands keep the masked and visible input boxes in step and gate the OK button on input length.
 */
using FennoNia.Models;
using FennoNia.Util;
using FennoNia.Views;
using Prism.Commands;
using Prism.Mvvm;
using System.Windows;
using System.Windows.Controls;
using static FennoNia.Models.SingletonDataModel;

namespace FennoNia.ViewModels
{
    public class TheftDeterrencePinInputWindowViewModel : BindableBase
    {
        /// <summary>
        /// Lockout alert window, created only when the failure limit is reached in
        /// ExecuteOkCommand.
        /// </summary>
        private AlertDialogWindow _alertDialogXaml = null;
        /// <summary>
        /// The dialog this view model drives; it stays null until Loaded runs, so every handler
        /// that touches controls depends on Loaded having run first.
        /// </summary>
        private TheftDeterrencePinInputWindow _windowXaml = null;
        /// <summary>
        /// Null if the running application object is not App; it is used to create the lockout
        /// alert and show it with an owner.
        /// </summary>
        private App _app = Application.Current as App;

        /// <summary>入力モード０：セット １：利用期限 ２：オーナー名　－＞　入力項目を切り替える</summary>
        public enum ModeType
        {
            PinSet,
            BatteryTimer,
            OwnerName
        }
        /// <summary>入力モード０：商品Ａ.Ｇ　１：商品 ２：電池　３：該当しない　－＞ UIのテキストを切り替える</summary>
        public enum TitleModeType
        {
            Product_Battery,
            Product,
            Battery,
            None
        }

        /// <summary>
        /// Read by SetInitControl and on each check; PinSet also makes Loaded hide the PIN setting
        /// window.
        /// </summary>
        private ModeType _pinMode = ModeType.PinSet;
        public ModeType PinMode
        {
            get { return _pinMode; }
            set { SetProperty(ref _pinMode, value); }
        }

        /// <summary>
        /// Product_Battery, the default, means two PINs may be asked for in turn, as decided by
        /// CheckReInputMode.
        /// </summary>
        private TitleModeType _titleMode = TitleModeType.Product_Battery;
        public TitleModeType TitleMode
        {
            get { return _titleMode; }
            set { SetProperty(ref _titleMode, value); }
        }

        private string _subTitle = "";
        public string SubTitle
        {
            get { return _subTitle; }
            set { SetProperty(ref _subTitle, value); }
        }

        private string _explain = "";
        public string Explain
        {
            get { return _explain; }
            set { SetProperty(ref _explain, value); }
        }

        /// <summary>
        /// Set after a mismatch and cleared when the first PIN of a pair is accepted; typing new
        /// characters does not clear it.
        /// </summary>
        private string _ErrorText = "";
        public string ErrorText
        {
            get { return _ErrorText; }
            set
            {
                SetProperty(ref _ErrorText, value);
            }
        }

        /// <summary>
        /// Both accessors read the shared Instance afresh on every access, so PIN values and
        /// CollationStatus are those current at the time of each check rather than at construction.
        /// </summary>
        private SingletonDataModel _singletonData => SingletonDataModel.Instance;

        private AppSaveDataModel _appSaveData => AppSaveDataModel.Instance;

        public DelegateCommand<object> LoadedCommand { get; }

        public DelegateCommand<object> CancelCommand { get; }

        public DelegateCommand<object> CloseCommand { get; }

        public DelegateCommand<object> OkCommand { get; }

        /// <summary>
        /// Raised on cancel, on close, after a lockout and from AlertCancelEvent.
        /// </summary>
        public event CancelEventHandler? CancelEvent;

        /// <summary>
        /// Raised only after a PIN check succeeds with no second PIN pending; the window is closed
        /// right after.
        /// </summary>
        public event OkEventHandler? OkEvent;
        public delegate void CancelEventHandler(object sender);

        public delegate void OkEventHandler(object sender);

        public DelegateCommand<object> PinInputTextChangedCommand { get; private set; }

        public DelegateCommand ShowPasswordClick { get; private set; }

        private bool _showPasswordIsChecked = false;
        /// <summary>表示ボタントグル状態</summary>
        public bool ShowPasswordIsChecked
        {
            get => _showPasswordIsChecked;
            set { SetProperty(ref _showPasswordIsChecked, value); }
        }

        /// <summary>
        /// Fires when the plain-text box changes; its handler copies the text into the PasswordBox.
        /// </summary>
        public DelegateCommand<object> VisiblePinInputTextChangedCommand { get; private set; }

        public TheftDeterrencePinInputWindowViewModel()
        {
            ErrorText = string.Empty;

            // Defaults only: SetInitControl replaces SubTitle when the window loads, and nothing
            // else in this class changes Explain.
            SubTitle = UtilClass.GetResourcesString("PinInputText");
            Explain = UtilClass.GetResourcesString("PinInputExplainNormal");

            LoadedCommand = new DelegateCommand<object>(Loaded);
            CancelCommand = new DelegateCommand<object>(ExecuteCancelCommand);
            CloseCommand = new DelegateCommand<object>(ExecuteCancelCommand);
            OkCommand = new DelegateCommand<object>(ExecuteOkCommand);
            PinInputTextChangedCommand = new DelegateCommand<object>(ExecutePinInputTextChangedCommand);
            VisiblePinInputTextChangedCommand = new DelegateCommand<object>(ExecuteVisiblePinInputTextChangedCommand);
            ShowPasswordClick = new DelegateCommand(ExecuteShowPasswordClick);
        }

        /// <summary>
        /// 読み込み
        /// </summary>
        public void Loaded(object x)
        {
            // The command parameter is the window itself; the cast throws if the binding passes
            // anything else.
            _windowXaml = (TheftDeterrencePinInputWindow)x;

            //起動時の処理
            SetInitControl();
        }

        /// <summary>
        /// 初期コントロールの設定
        /// </summary>
        private void SetInitControl()
        {
            //入力モードによってUIを切り替え
            //商品のみ
            if (TitleMode.Equals(TitleModeType.Product))
            {
                SubTitle = UtilClass.GetResourcesString("PinInputProduct");
            }
            //電池のみ
            else if (TitleMode.Equals(TitleModeType.Battery))
            {
                SubTitle = UtilClass.GetResourcesString("PinInputBattery");
            }
            else
            {
                //バッテリー脱着/装着か?限定タイトル
                TitleModeType batteryTitle = CheckReInputMode();

                // The title is Product_Battery or None here. CheckReInputMode reports which PIN is
                // due next: with status None and different tool and battery PINs it gives Product,
                // so the product prompt comes first. When one PIN covers both, it returns None and
                // the generic prompt is used.
                if (batteryTitle.Equals(TitleModeType.Product))
                {
                    SubTitle = UtilClass.GetResourcesString("PinInputProduct");
                }
                else if (batteryTitle.Equals(TitleModeType.Battery))
                {
                    SubTitle = UtilClass.GetResourcesString("PinInputBattery");
                }
                else
                {
                    SubTitle = UtilClass.GetResourcesString("PinInputText");
                }
            }

            //初期状態はOKボタンを無効にする
            _windowXaml.OKButton.IsEnabled = false;
            // OK stays off until the PIN box holds exactly four characters, and with IsDefault
            // false the Enter key does not trigger it either.
            _windowXaml.OKButton.IsDefault = false;

            //ピン番号設定画面を非表示にする
            if (PinMode == ModeType.PinSet)
            {
                // Hide leaves the setting window open but invisible; nothing in this class shows
                // it again, and a null result just skips the hide.
                TheftDeterrencePinSettingWindow? pinSettingWindow = WindowClass.GetTheftDeterrencePinSettingWindow();
                if (pinSettingWindow != null)
                {
                    pinSettingWindow.Hide();
                }
            }
        }

        /// <summary>
        /// キャンセルボタンが押された
        /// </summary>
        private void ExecuteCancelCommand(object x)
        {
            // A null parameter ends the handler without raising CancelEvent or closing anything.
            if (x == null) return;

            //メイン画面にフォーカスを移す
            CancelEvent.Invoke(this);

            // CloseCommand shares this handler, so both routes close the window and then activate
            // the main window.
            Window window = (Window)x;
            SystemCommands.CloseWindow(window);
            Application.Current.MainWindow.Activate();
        }

        /// <summary>
        /// OKボタンが押された
        /// </summary>
        private void ExecuteOkCommand(object x)
        {
            // The parameter is cast both to Window, for closing, and to the concrete dialog type,
            // for its controls; both refer to the same object.
            if (x == null) return;

            Window window = (Window)x;
            TheftDeterrencePinInputWindow w = (TheftDeterrencePinInputWindow)x;

            // Only the PasswordBox is read; the visible text box is mirrored into it by
            // ExecuteVisiblePinInputTextChangedCommand.
            string pin = w.PasswordBoxPin.Password;

            // The counter is checked before the PIN is compared. After four mismatches (the count
            // goes 0 to 4), the fifth OK press locks without looking at the entry, even a correct
            // one. A successful match resets the counter to 0, but the lockout here does not reset
            // it.
            int failedAttemptCount = _appSaveData.PinSetFaildCountProperty;
            //失敗回数が上限に達したらロックする
            if (failedAttemptCount >= 4)
            {
                // The unlock time is five minutes after the time from UtilClass.GetNowDateTime;
                // this class only stores it.
                _appSaveData.PinSetUnlockDateProperty = UtilClass.GetNowDateTime().AddMinutes(5);

                //失敗回数上限メッセージを表示後

                Window? dialogWindow = null;
                // Creates the alert view model and its window together; the window comes back
                // through dialogWindow.
                AlertDialogWindowViewModel alertDialogWindowViewModel = _app.GetViewModelAndWindow<AlertDialogWindowViewModel>(new AlertDialogWindowViewModel(), ref dialogWindow, "AlertDialogMain");
                _alertDialogXaml = (AlertDialogWindow)dialogWindow;

                //-------------------------------
                // 表示
                //-------------------------------
                alertDialogWindowViewModel.TitleText = UtilClass.GetResourcesString("PinInputEntryLocked");
                alertDialogWindowViewModel.ExplainText = UtilClass.GetResourcesString("PinInputEntryLockedExplain");

                // The alert is shown with this dialog as owner before the input window is closed
                // below.
                _app.ShowDialogSetOwnerWindow(_alertDialogXaml, _windowXaml);

                // 下記の例外が稀に発生 Windows system command を実行できるのは、ウィンドウ間に親子関係があり、かつ、ウィンドウが最小化状態でない場合に限られます。
                // この為、Windowをハンデルして閉じる
                //入力ウィンドウを閉じる
                SystemCommands.CloseWindow(window);

                //-------------------------------
                // クローズ時
                //-------------------------------
                CancelEvent.Invoke(this);
                // Returning here skips CheckCollation, so CollationStatus and the counter stay as
                // they were.
                return;
            }

            // On a match CheckCollation also advances CollationStatus, and the CheckReInputMode
            // call below relies on that new status.
            bool collation = CheckCollation(pin);
            if (collation == true)
            {
                //入力された文字とPIN番号が一致した
                _appSaveData.PinSetFaildCountProperty = 0;

                // Combined mode with the first PIN accepted: status None with distinct PINs
                // becomes C_PIN_Tool once the tool PIN matches, so CheckReInputMode now returns
                // Battery and the window stays open for the battery PIN. When that matches, the
                // status is C_PIN_Tool_Battery, CheckReInputMode returns None and the else branch
                // finishes.
                if (CheckReInputMode().Equals(TitleModeType.Battery))
                {
                    SubTitle = UtilClass.GetResourcesString("PinInputBattery");
                    // Both input boxes are cleared so the second PIN starts empty whichever box is
                    // visible.
                    w.PasswordBoxPin.Password = string.Empty;
                    w.VisiblePasswordBoxPin.Text = string.Empty;
                    ErrorText = string.Empty;
                }
                else
                {
                    //呼び出し元にOKを返す
                    OkEvent.Invoke(this);

                    //入力ウィンドウを閉じる
                    SystemCommands.CloseWindow(window);
                }
            }
            else
            {
                //入力された文字とPIN番号が一致しなかった
                _appSaveData.PinSetFaildCountProperty++;

                // Any entry CheckCollation rejects counts toward the lockout, and both boxes are
                // emptied for a fresh attempt.
                ErrorText = UtilClass.GetResourcesString("PinInputWrongPin");
                w.PasswordBoxPin.Password = string.Empty;
                w.VisiblePasswordBoxPin.Text = string.Empty;

                //OKボタンを無効にする
                w.OKButton.IsEnabled = false;
            }

        }

        /// <summary>
        /// 照合
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        private bool CheckCollation(string pin)
        {
            // An empty or null PIN never matches and leaves CollationStatus untouched.
            if (string.IsNullOrEmpty(pin))
            {
                return false;
            }
            //電池脱着タイマからの呼び出し
            else if (PinMode == ModeType.BatteryTimer)
            {
                // BatteryTimer mode ignores TitleMode and checks only BatteryPinVaueProperty.
                if (_singletonData.BatteryPinVaueProperty.Equals(pin))
                {
                    // On a match, C_PIN_Tool moves to C_PIN_Tool_Battery and None moves to T_PIN;
                    // any other status is kept.
                    if (_singletonData.CollationStatus == SingletonDataModel.CollationStatusType.C_PIN_Tool)
                    {
                        _singletonData.CollationStatus = SingletonDataModel.CollationStatusType.C_PIN_Tool_Battery;
                    }
                    else if (_singletonData.CollationStatus == SingletonDataModel.CollationStatusType.None)
                    {
                        _singletonData.CollationStatus = SingletonDataModel.CollationStatusType.T_PIN;
                    }
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                // Every branch that returns false leaves CollationStatus unchanged; a match breaks
                // out of the switch and returns true at the end.
                switch (TitleMode)
                {
                    case TitleModeType.Product_Battery:
                        //バッテリー脱着/装着か?
                        TitleModeType titleCheck = CheckReInputMode();
                        if (titleCheck == TitleModeType.Product)
                        {
                            if (_singletonData.ToolCPinVaueProperty.Equals(pin) == false)
                            {
                                return false;
                            }
                            // CheckReInputMode returns Product only for the statuses None,
                            // C_PIN_Battery and T_PIN, so the else branch here only ever meets
                            // None and sets C_PIN_Tool.
                            if (_singletonData.CollationStatus == SingletonDataModel.CollationStatusType.C_PIN_Tool ||
                                _singletonData.CollationStatus == SingletonDataModel.CollationStatusType.C_PIN_Battery ||
                                _singletonData.CollationStatus == SingletonDataModel.CollationStatusType.T_PIN)
                            {
                                _singletonData.CollationStatus = SingletonDataModel.CollationStatusType.C_PIN_Tool_Battery;
                            }
                            else
                            {
                                _singletonData.CollationStatus = SingletonDataModel.CollationStatusType.C_PIN_Tool;
                            }
                        }
                        else
                        {
                            // The battery flags pick the PIN to compare: with IsBatteryCpinFlag
                            // false and IsBatteryTpinFlag true, BatteryPinVaueProperty is used,
                            // and any other combination uses BatteryCPinVaueProperty. The same
                            // test appears in the Battery case and in CheckReInputMode.
                            if (UtilClass.IsBatteryCpinFlag(_singletonData.BatteryPinFlagProperty) == false &&
                                UtilClass.IsBatteryTpinFlag(_singletonData.BatteryPinFlagProperty) == true)
                            {
                                if (_singletonData.BatteryPinVaueProperty.Equals(pin) == false)
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                if (_singletonData.BatteryCPinVaueProperty.Equals(pin) == false)
                                {
                                    return false;
                                }
                            }
                            // Set unconditionally: when the tool PIN equals the selected battery
                            // PIN, CheckReInputMode gives None and this single entry completes
                            // both checks.
                            _singletonData.CollationStatus = SingletonDataModel.CollationStatusType.C_PIN_Tool_Battery;
                        }
                        break;

                    // Product title compares only the tool PIN; a match while the status is
                    // already C_PIN_Tool leaves it unchanged.
                    case TitleModeType.Product:
                        if (_singletonData.ToolCPinVaueProperty.Equals(pin) == false)
                        {
                            return false;
                        }
                        // A tool match upgrades T_PIN, C_PIN_Battery or an existing combined status
                        // to C_PIN_Tool_Battery, and moves None to C_PIN_Tool.
                        if (_singletonData.CollationStatus == SingletonDataModel.CollationStatusType.C_PIN_Tool_Battery ||
                            _singletonData.CollationStatus == SingletonDataModel.CollationStatusType.C_PIN_Battery ||
                            _singletonData.CollationStatus == SingletonDataModel.CollationStatusType.T_PIN)
                        {
                            _singletonData.CollationStatus = SingletonDataModel.CollationStatusType.C_PIN_Tool_Battery;
                        }
                        else if (_singletonData.CollationStatus == SingletonDataModel.CollationStatusType.None)
                        {
                            _singletonData.CollationStatus = SingletonDataModel.CollationStatusType.C_PIN_Tool;
                        }
                        break;

                    case TitleModeType.Battery:
                        // A battery-only match adds to an earlier tool match, moving C_PIN_Tool to
                        // C_PIN_Tool_Battery. From None, the status records which battery PIN
                        // matched, T_PIN or C_PIN_Battery, and any other status is kept.
                        if (UtilClass.IsBatteryCpinFlag(_singletonData.BatteryPinFlagProperty) == false &&
                                    UtilClass.IsBatteryTpinFlag(_singletonData.BatteryPinFlagProperty) == true)
                        {
                            if (_singletonData.BatteryPinVaueProperty.Equals(pin) == false)
                            {
                                return false;
                            }
                            if (_singletonData.CollationStatus == SingletonDataModel.CollationStatusType.C_PIN_Tool)
                            {
                                _singletonData.CollationStatus = SingletonDataModel.CollationStatusType.C_PIN_Tool_Battery;
                            }
                            else if (_singletonData.CollationStatus == SingletonDataModel.CollationStatusType.None)
                            {
                                _singletonData.CollationStatus = SingletonDataModel.CollationStatusType.T_PIN;
                            }
                        }
                        else
                        {
                            if (_singletonData.BatteryCPinVaueProperty.Equals(pin) == false)
                            {
                                return false;
                            }
                            if (_singletonData.CollationStatus == SingletonDataModel.CollationStatusType.C_PIN_Tool)
                            {
                                _singletonData.CollationStatus = SingletonDataModel.CollationStatusType.C_PIN_Tool_Battery;
                            }
                            else if (_singletonData.CollationStatus == SingletonDataModel.CollationStatusType.None)
                            {
                                _singletonData.CollationStatus = SingletonDataModel.CollationStatusType.C_PIN_Battery;
                            }
                        }
                        break;

                    // TitleModeType.None has no PIN to compare and never matches.
                    default:
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 入力モードチェック
        /// </summary>
        /// <returns></returns>
        private TitleModeType CheckReInputMode()
        {
            // Only Product_Battery asks for PINs in turn; every other title mode returns None.
            if (TitleMode == TitleModeType.Product_Battery)
            {
                // If the tool PIN equals the battery PIN the flags select, one entry serves both
                // and None is returned. For example, with flags selecting BatteryCPinVaueProperty
                // and both values "1234", the result is None.
                if (UtilClass.IsBatteryCpinFlag(_singletonData.BatteryPinFlagProperty) == false &&
                            UtilClass.IsBatteryTpinFlag(_singletonData.BatteryPinFlagProperty) == true)
                {
                    if (_singletonData.ToolCPinVaueProperty == _singletonData.BatteryPinVaueProperty)
                    {
                        return TitleModeType.None;
                    }
                }
                else
                {
                    if (_singletonData.ToolCPinVaueProperty == _singletonData.BatteryCPinVaueProperty)
                    {
                        return TitleModeType.None;
                    }
                }

                // Otherwise the status decides the next PIN. None or a battery-only status asks
                // for the tool PIN, C_PIN_Tool asks for the battery PIN, and C_PIN_Tool_Battery
                // falls through to None because both are done.
                if (_singletonData.CollationStatus == SingletonDataModel.CollationStatusType.None)
                {
                    return TitleModeType.Product;
                }
                else if (_singletonData.CollationStatus == SingletonDataModel.CollationStatusType.C_PIN_Tool)
                {
                    return TitleModeType.Battery;
                }
                else if (_singletonData.CollationStatus == SingletonDataModel.CollationStatusType.C_PIN_Battery ||
                    _singletonData.CollationStatus == SingletonDataModel.CollationStatusType.T_PIN)
                {
                    return TitleModeType.Product;
                }
            }
            return TitleModeType.None;
        }

        /// <summary>
        /// 黒い画面がクリックされたら
        /// </summary>
        public void AlertCancelEvent(object sender)
        {
            //キャンセル押下時は閉じて元の画面に戻る
            CancelEvent.Invoke(this);
        }


        /// <summary>PINの入力文字が更新された(PasswordBox)</summary>
        private void ExecutePinInputTextChangedCommand(object x)
        {
            // The cast throws if the command parameter is not the PasswordBox, and the handler
            // also needs the _windowXaml set by Loaded.
            PasswordBox p = (PasswordBox)x;

            //４文字入力されるとOKボタンが有効になる
            if (p.Password.Length == 4)
            {
                // Exactly four characters enables OK and makes Enter trigger it; three or five
                // characters disable it again, so only a four-character PIN can be submitted.
                _windowXaml.OKButton.IsEnabled = true;
                _windowXaml.OKButton.IsDefault = true;
            }
            else
            {
                _windowXaml.OKButton.IsEnabled = false;
                _windowXaml.OKButton.IsDefault = false;
            }
        }

        /// <summary>PINの入力文字が更新された(VisibleTextBox)</summary>
        private void ExecuteVisiblePinInputTextChangedCommand(object x)
        {
            // Copies the visible text into the PasswordBox, which stays the single value read by
            // ExecuteOkCommand.
            TextBox t = (TextBox)x;

            //パスワードテキストボックス
            _windowXaml.PasswordBoxPin.Password = t.Text;
        }

        /// <summary>表示ボタンがクリックされた</summary>
        private void ExecuteShowPasswordClick()
        {
            // Showing copies the masked value into the text box. Hiding copies nothing back,
            // because edits in the text box already reach the PasswordBox through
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

    }
}
