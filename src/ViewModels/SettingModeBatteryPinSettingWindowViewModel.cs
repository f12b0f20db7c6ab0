/*
 * Drives the battery PIN re-entry window partly by reaching into its named controls. The opener
 * sets NowPin and NewPin, attaches OkEvent and CancelEvent, and shows the window. Its
 * LoadedCommand passes the window to Loaded, which keeps it, shows one of two function grids from
 * the adaptor flag, fills both password boxes and sets the OK state. Each password box has a
 * visible TextBox twin that a check box switches to, and edits in the twin are copied back. OK
 * copies both boxes into NowPin and NewPin, raises OkEvent and closes the window; Cancel and Close
 * raise CancelEvent and close it.
 */
using FennoNia.Models;
using FennoNia.Util;
using FennoNia.Views;
using Prism.Commands;
using Prism.Mvvm;
using System.Windows;
using System.Windows.Controls;

namespace FennoNia.ViewModels
{
    /// <summary>
    /// 設定モード バッテリPIN再設定ウィンドゥのViewModelクラス
    /// </summary>
    public class SettingModeBatteryPinSettingWindowViewModel : BindableBase
    {
        public delegate void CancelEventHandler(object sender);
        public delegate void OkEventHandler(object sender);
        /// <summary>
        /// Both events are raised with no null check, so the opener must attach handlers before the
        /// window's buttons can be used.
        /// </summary>
        public event CancelEventHandler CancelEvent = null;
        public event OkEventHandler OkEvent = null;

        public DelegateCommand<object> LoadedCommand { get; }
        public DelegateCommand<object> PinInputTextChangedCommand { get; private set; }
        public DelegateCommand<object> CancelCommand { get; }
        /// <summary>
        /// Bound to the same method as Cancel, so closing by this command is reported through
        /// CancelEvent, not as a separate outcome.
        /// </summary>
        public DelegateCommand<object> CloseCommand { get; }
        public DelegateCommand<object> OkCommand { get; }

        /// <summary>
        /// ウィンドゥ
        /// </summary>
        private SettingModeBatteryPinSettingWindow _windowXaml = null;

        /// <summary>
        /// シングルトンデータ
        /// </summary>
        private SingletonDataModel _singletonData => SingletonDataModel.Instance;

        /// <summary>
        /// (現在の)PIN
        /// </summary>
        private string _nowPin = null;
        public string NowPin
        {
            get { return _nowPin; }
            set { SetProperty(ref _nowPin, value); }
        }

        /// <summary>
        /// (新しい)PIN
        /// </summary>
        private string _newPin = null;
        public string NewPin
        {
            get { return _newPin; }
            set { SetProperty(ref _newPin, value); }
        }

        /// <summary>
        /// 現在のパスワードの表示チェックボタンクリック
        /// </summary>
        public DelegateCommand ShowNowPasswordClick { get; private set; }

        /// <summary>
        /// 現在のパスワードの表示チェックボタンのチェック状態
        /// </summary>
        private bool _showNowPasswordIsChecked = false;
        public bool ShowNowPasswordIsChecked
        {
            get { return _showNowPasswordIsChecked; }
            set { SetProperty(ref _showNowPasswordIsChecked, value); }
        }

        /// <summary>
        /// 現在のPIN入力ボックス(表示) テキスト変更
        /// </summary>
        public DelegateCommand<object> NowVisiblePinInputTextChangedCommand { get; private set; }

        /// <summary>
        /// 新規PINパスワードの表示チェックボタンクリック
        /// </summary>
        public DelegateCommand ShowNewPasswordClick { get; private set; }

        /// <summary>
        /// 新規PINパスワードの表示チェックボタンのチェック状態
        /// </summary>
        private bool _showNewPasswordIsChecked = false;
        public bool ShowNewPasswordIsChecked
        {
            get { return _showNewPasswordIsChecked; }
            set { SetProperty(ref _showNewPasswordIsChecked, value); }
        }

        /// <summary>
        /// 新規PIN入力ボックス(表示) テキスト変更
        /// </summary>
        public DelegateCommand<object> NewVisiblePinInputTextChangedCommand { get; private set; }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public SettingModeBatteryPinSettingWindowViewModel()
        {
            LoadedCommand = new DelegateCommand<object>(Loaded);
            CancelCommand = new DelegateCommand<object>(ExecuteCancelCommand);
            CloseCommand = new DelegateCommand<object>(ExecuteCancelCommand);
            OkCommand = new DelegateCommand<object>(ExecuteOkCommand);
            PinInputTextChangedCommand = new DelegateCommand<object>(ExecutePinInputTextChangedCommand);
            NowVisiblePinInputTextChangedCommand = new DelegateCommand<object>(ExecuteNowVisiblePinInputTextChangedCommand);
            ShowNowPasswordClick = new DelegateCommand(ExecuteShowNowPasswordClick);
            NewVisiblePinInputTextChangedCommand = new DelegateCommand<object>(ExecuteNewVisiblePinInputTextChangedCommand);
            ShowNewPasswordClick = new DelegateCommand(ExecuteShowNewPasswordClick);
        }

        /// <summary>
        /// 読み込み時
        /// </summary>
        /// <param name="x">バッテリPIN再設定ウィンドゥ</param>
        public void Loaded(object x)
        {
            // Every later handler reads controls through this field, so Loaded must run before any
            // other command; the cast throws if x is not this window type.
            _windowXaml = (SettingModeBatteryPinSettingWindow)x;

            // XGTアダプタの場合はタイマーの無い機能表示にする
            if (_singletonData.IsXgtAdaptorProperty)
            {
                // Exactly one of the two grids is visible after either branch.
                _windowXaml.UseFunctionWithoutToggleButtonGrid.Visibility = Visibility.Visible;
                _windowXaml.UseFunctionWithToggleButtonGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                _windowXaml.UseFunctionWithoutToggleButtonGrid.Visibility = Visibility.Collapsed;
                _windowXaml.UseFunctionWithToggleButtonGrid.Visibility = Visibility.Visible;
            }

            //Pinに空白を含んでいる場合は削除
            _windowXaml.NowPasswordBoxPin.Password = NowPin.Replace(UtilClass.GetResourcesString("HistoryDefaultText"), string.Empty);
            // NowPin and NewPin must be set before the window loads, since Replace on null throws.
            // Every occurrence of the resource string is removed, not only one at the ends.
            _windowXaml.NewPasswordBoxPin.Password = NewPin.Replace(UtilClass.GetResourcesString("HistoryDefaultText"), string.Empty);
            // Sets the OK button state from the restored PINs, so two stored 4-character PINs open
            // with OK already enabled; the argument is not used by that method.
            ExecutePinInputTextChangedCommand(x);
        }

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        private void ExecuteCancelCommand(object x)
        {
            // A null parameter does nothing: no event is raised and the window stays open.
            if (x == null) return;

            // Raised while the window is still open, and NowPin and NewPin still hold the opener's
            // values, because only OK copies the boxes back.
            CancelEvent(this);

            Window window = (Window)x;
            SystemCommands.CloseWindow(window);
        }

        /// <summary>
        /// OKボタン
        /// </summary>
        private void ExecuteOkCommand(object x)
        {
            if (x == null) return;

            // 入力されたPINを格納してから通知する
            NowPin = _windowXaml.NowPasswordBoxPin.Password;
            // The visible twins write each edit into these password boxes, so the value read is
            // the same whichever view the user had on.
            NewPin = _windowXaml.NewPasswordBoxPin.Password;

            // Raised after both properties are updated, so the handler reads the entered PINs from
            // them.
            OkEvent(this);

            Window window = (Window)x;
            SystemCommands.CloseWindow(window);
        }

        /// <summary>
        /// PIN入力TextChanged処理。現在と新しいPINがどちらも4桁でOKボタンを活性化
        /// </summary>
        private void ExecutePinInputTextChangedCommand(object x)
        {
            // Example: current "1234" and new "567" give lengths 4 and 3, so isEnabled is false;
            // only the Password lengths are compared.
            bool isEnabled = _windowXaml.NowPasswordBoxPin.Password.Length == 4 && _windowXaml.NewPasswordBoxPin.Password.Length == 4;
            _windowXaml.OKButton.IsEnabled = isEnabled;
            // Tied to IsEnabled, so Enter triggers OK only while both PINs have four characters.
            _windowXaml.OKButton.IsDefault = isEnabled;
        }

        /// <summary>
        /// 現在のパスワード表示CheckBox クリック
        /// </summary>
        private void ExecuteShowNowPasswordClick()
        {
            ShowPassword(ShowNowPasswordIsChecked, _windowXaml.NowPasswordBoxPin, _windowXaml.NowVisiblePasswordBoxPin);
        }

        /// <summary>
        /// 新規パスワード表示CheckBox クリック
        /// </summary>
        private void ExecuteShowNewPasswordClick()
        {
            ShowPassword(ShowNewPasswordIsChecked, _windowXaml.NewPasswordBoxPin, _windowXaml.NewVisiblePasswordBoxPin);
        }

        /// <summary>
        /// パスワードの表示/非表示を切り替える。表示時は入力済みのPINを表示用テキストボックスに移す
        /// </summary>
        private void ShowPassword(bool isShow, PasswordBox passwordBox, TextBox visibleBox)
        {
            // Hidden rather than Collapsed, so the hidden control keeps its layout space.
            passwordBox.Visibility = isShow ? Visibility.Hidden : Visibility.Visible;
            visibleBox.Visibility = isShow ? Visibility.Visible : Visibility.Hidden;
            // Text is copied only when showing; hiding copies nothing back, because the visible
            // box's text-changed command already writes each edit into the PasswordBox.
            if (isShow) visibleBox.Text = passwordBox.Password;
        }

        /// <summary>
        /// 現在のPIN表示テキストボックスのTextChanged処理
        /// </summary>
        private void ExecuteNowVisiblePinInputTextChangedCommand(object x)
        {
            // x must be the visible TextBox itself, or the cast throws; the PasswordBox is
            // overwritten with its whole text on every change.
            _windowXaml.NowPasswordBoxPin.Password = ((TextBox)x).Text;
        }

        /// <summary>
        /// 新規PIN表示テキストボックスのTextChanged処理
        /// </summary>
        private void ExecuteNewVisiblePinInputTextChangedCommand(object x)
        {
            _windowXaml.NewPasswordBoxPin.Password = ((TextBox)x).Text;
        }
    }
}
