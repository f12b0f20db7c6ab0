/*
 * Drives the PIN-change dialog, which takes the current PIN and a new PIN. Loaded must run first:
 * it stores the window, fills both password boxes from NowPin and NewPin with the
 * HistoryDefaultText resource removed, and sets OK from their lengths. OK stays usable only while
 * both boxes hold exactly four characters. Each box has a show check box that swaps it for a plain
 * text box, whose edits are copied back into the password box. OK copies both boxes into NowPin
 * and NewPin, raises OkEvent and closes the window; Cancel and Close raise CancelEvent and close
 * it.
 */
using FennoNia.Util;
using FennoNia.Views;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Windows;
using System.Windows.Controls;

namespace FennoNia.ViewModels
{
    /// <summary>
    /// PIN再設定ウィンドゥのViewModelクラス
    /// </summary>
    /// <remarks>
    /// 作成日：2023/5/11
    /// (新規作成)PIN再設定ウィンドウからロジックを見やすくしたクラス(初回ログインで使用*リネーム)
    /// </remarks>
    public class SettingModePinSettingWindowViewModel : BindableBase
    {
        /// <summary>
        /// Both events pass this view model as sender, so a subscriber can read NowPin and NewPin
        /// from it.
        /// </summary>
        public delegate void CancelEventHandler(object sender);
        public delegate void OkEventHandler(object sender);
        /// <summary>
        /// The handlers invoke these events directly, so at least one subscriber must be attached
        /// before Cancel, Close or OK runs.
        /// </summary>
        public event CancelEventHandler CancelEvent = null;
        public event OkEventHandler OkEvent = null;

        public DelegateCommand<object> LoadedCommand { get; }
        public DelegateCommand<object> PinInputTextChangedCommand { get; private set; }
        public DelegateCommand<object> CancelCommand { get; }
        public DelegateCommand<object> CloseCommand { get; }
        public DelegateCommand<object> OkCommand { get; }

        /// <summary>
        /// ウィンドゥ
        /// </summary>
        private SettingModePinSettingWindow _windowXaml = null;

        /// <summary>
        /// (現在の)PIN
        /// </summary>
        private string _nowPin = null;

        /// <summary>
        /// 現在の
        /// </summary>
        public string NowPin
        {
            // Must hold a string when Loaded runs, since SetInitControl calls Replace on it; OK
            // replaces it with the typed value.
            get { return _nowPin; }
            set { SetProperty(ref _nowPin, value); }
        }
        /// <summary>
        /// PIN再設定ウィンドゥ.（新しい）PIN
        /// </summary>
        private string _newPin = null;

        /// <summary>
        /// PIN再設定ウィンドゥ.（新しい）PIN
        /// </summary>
        public string NewPin
        {
            // Same rules as NowPin, for the new PIN box.
            get { return _newPin; }
            set { SetProperty(ref _newPin, value); }
        }

        /// <summary>
        /// PIN再設定ウィンドゥ.現在のパスワードの表示チェックボタンクリック
        /// </summary>
        public DelegateCommand ShowNowPasswordClick { get; private set; }

        /// <summary>
        /// PIN再設定ウィンドゥ.現在のパスワードの表示チェックボタンのチェック状態
        /// </summary>
        private bool _showNowPasswordIsChecked = false;

        /// <summary>
        /// PIN再設定ウィンドゥ.現在のパスワードの表示チェックボタンのチェック状態
        /// </summary>
        public bool ShowNowPasswordIsChecked
        {
            get { return _showNowPasswordIsChecked; }
            set { SetProperty(ref _showNowPasswordIsChecked, value); }
        }

        /// <summary>
        /// PIN再設定ウィンドゥ.ロード時の（現在の※初期）PIN入力ボックス テキスト変更箇所
        /// </summary>
        public DelegateCommand<object> NowVisiblePinInputTextChangedCommand { get; private set; }

        /// <summary>
        /// PIN再設定ウィンドゥ.新規PINパスワードの表示チェックボタンクリック
        /// </summary>
        public DelegateCommand ShowNewPasswordClick { get; private set; }

        /// <summary>
        /// PIN再設定ウィンドゥ.新規PINパスワードの表示チェックボタンのチェック状態
        /// </summary>
        private bool _showNewPasswordIsChecked = false;

        /// <summary>
        /// PIN再設定ウィンドゥ.新規PINパスワードの表示チェックボタンのチェック状態
        /// </summary>
        public bool ShowNewPasswordIsChecked
        {
            get { return _showNewPasswordIsChecked; }
            set { SetProperty(ref _showNewPasswordIsChecked, value); }
        }

        /// <summary>
        /// PIN再設定ウィンドゥ.（新規）PIN入力ボックス テキスト変更箇所
        /// </summary>
        public DelegateCommand<object> NewVisiblePinInputTextChangedCommand { get; private set; }

        /// <summary>
        /// App
        /// </summary>
        private App _app = Application.Current as App;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public SettingModePinSettingWindowViewModel()
        {
            //グローバル変数の初期化

            LoadedCommand = new DelegateCommand<object>(Loaded);
            CancelCommand = new DelegateCommand<object>(ExecuteCancelCommand);
            // Close shares the cancel handler, so it also raises CancelEvent.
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
        /// <param name="x">PIN再設定ウィンドゥ</param>
        public void Loaded(object x)
        {
            // The cast throws if the parameter is not this dialog's window, and every handler that
            // uses _windowXaml depends on it.
            _windowXaml = (SettingModePinSettingWindow)x;
            //初期化
            SetInitControl();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void SetInitControl()
        {
            //Pinに空白を含んでいる場合は削除
            _windowXaml.NowPasswordBoxPin.Password = NowPin.Replace(UtilClass.GetResourcesString("HistoryDefaultText") , string.Empty);
            // Both PINs are stripped the same way before the length check, so the check sees what
            // the boxes actually hold.
            _windowXaml.NewPasswordBoxPin.Password = NewPin.Replace(UtilClass.GetResourcesString("HistoryDefaultText") , string.Empty);

            // At load, OK follows the same rule as a text change: both PINs must be four characters.
            if (_windowXaml.NowPasswordBoxPin.Password.Length != 4 || _windowXaml.NewPasswordBoxPin.Password.Length != 4)
            {
                // At load only IsEnabled is set; IsDefault keeps its previous value until the
                // first text change.
                _windowXaml.OKButton.IsEnabled = false;
            }
            else
            {
                _windowXaml.OKButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        /// <param name="x"></param>
        private void ExecuteCancelCommand(object x)
        {
            if (x == null)
            {
                return;
            }

            // Raised before closing, so handlers run while the window is still open.
            CancelEvent(this);

            Window window = (Window)x;
            SystemCommands.CloseWindow(window);
        }


        /// <summary>
        /// OKボタン
        /// </summary>
        /// <param name="x">PIN再設定ウィンドゥ</param>
        private void ExecuteOkCommand(object x)
        {
            if (x == null)
            {
                return;
            }

            // Both properties are updated before OkEvent so subscribers read the entered values;
            // the window is closed only after the event.
            NowPin = _windowXaml.NowPasswordBoxPin.Password;
            NewPin = _windowXaml.NewPasswordBoxPin.Password;

            Window window = (Window)x;

            OkEvent(this);

            SystemCommands.CloseWindow(window);
        }
        
        /// <summary>
        /// PIN入力TextChanged処理
        /// </summary>
        /// <param name="x">Window</param>
        private void ExecutePinInputTextChangedCommand(object x)
        {
            //PINが4桁入力されている場合はOKボタンの活性制御
            if (_windowXaml.NowPasswordBoxPin.Password.Length == 4 
                && _windowXaml.NewPasswordBoxPin.Password.Length == 4)
            {
                // Both boxes must hold exactly four characters. A three-character and a
                // four-character entry leave OK disabled and not triggered by Enter.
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
        /// 現在のパスワード表示CheckBox クリック
        /// </summary>
        private void ExecuteShowNowPasswordClick()
        {
            if(ShowNowPasswordIsChecked)
            {
                //Pinを表示
                //パスワードテキストをパスに格納
                _windowXaml.NowPasswordBoxPin.Visibility = Visibility.Hidden;
                _windowXaml.NowVisiblePasswordBoxPin.Visibility = Visibility.Visible;
                // The plain box starts from the current password, and its edits flow back through
                // the text-changed command.
                _windowXaml.NowVisiblePasswordBoxPin.Text = _windowXaml.NowPasswordBoxPin.Password;
            }
            else
            {
                //Pinを非表示
                _windowXaml.NowPasswordBoxPin.Visibility = Visibility.Visible;
                _windowXaml.NowVisiblePasswordBoxPin.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// パスワード表示テキストボックスのTextChanged処理
        /// </summary>
        /// <param name="x">TextBox</param>
        private void ExecuteNowVisiblePinInputTextChangedCommand(object x)
        {
            TextBox visibleTextBox = (TextBox)x;
            // The parameter must be the visible TextBox; copying its text keeps the password box,
            // which OK reads, in step.
            _windowXaml.NowPasswordBoxPin.Password = visibleTextBox.Text;
        }

        /// <summary>
        /// 新規パスワード表示CheckBox クリック
        /// </summary>
        private void ExecuteShowNewPasswordClick()
        {
            if (ShowNewPasswordIsChecked)
            {
                //Pinを表示
                //パスワードテキストをパスに格納
                _windowXaml.NewPasswordBoxPin.Visibility = Visibility.Hidden;
                _windowXaml.NewVisiblePasswordBoxPin.Visibility = Visibility.Visible;
                // Same swap as for the current PIN, applied to the new PIN's pair of boxes.
                _windowXaml.NewVisiblePasswordBoxPin.Text = _windowXaml.NewPasswordBoxPin.Password;
            }
            else
            {
                //Pinを非表示
                _windowXaml.NewPasswordBoxPin.Visibility = Visibility.Visible;
                _windowXaml.NewVisiblePasswordBoxPin.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// パスワード表示テキストボックスのTextChanged処理
        /// </summary>
        /// <param name="x">TextBox</param>
        private void ExecuteNewVisiblePinInputTextChangedCommand(object x)
        {
            TextBox visibleTextBox = (TextBox)x;
            // Keeps the new PIN's password box in step with edits made while it is shown.
            _windowXaml.NewPasswordBoxPin.Password = visibleTextBox.Text;
        }
    }
}
