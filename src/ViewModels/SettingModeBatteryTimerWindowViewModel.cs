/*
 * Drives the battery-timer dialog. In it the user sets a remaining time as a number of hours or a
 * number of days, or switches the timer off, and must enter a four-character PIN before OK is
 * usable. Loaded must run first, because it stores the window and the opening box values, and
 * every handler that reaches the window's controls uses that stored reference. Hours and days stay
 * linked through GetRemainTimeText, which builds the summary text and also writes the converted
 * value into the other box. OK copies the PIN into NowPin, raises OkEvent and closes the window;
 * Cancel and Close raise CancelEvent and close it.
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
    /// バッテリー有効期限設定ウィンドゥViewModelクラス
    /// </summary>
    /// <remarks>
    /// 作成日：2023/5/11
    /// (新規作成)バッテリー有効期限設定ウィンドゥからロジックを見やすくしたクラス
    /// </remarks>
    public class SettingModeBatteryTimerWindowViewModel : BindableBase
    {
        /// <summary>
        /// Both events pass this view model as sender, so a subscriber can read NowPin,
        /// UpdatedRemainTimeValue and the check states from it.
        /// </summary>
        public delegate void CancelEventHandler(object sender);
        public delegate void OkEventHandler(object sender);
        /// <summary>
        /// The handlers invoke these events directly, so at least one subscriber must be attached
        /// before Cancel, Close or OK runs.
        /// </summary>
        public event CancelEventHandler CancelEvent = null;
        public event OkEventHandler OkEvent = null;

        /// <summary>
        /// Receives the window itself as its parameter, which Loaded casts and keeps.
        /// </summary>
        public DelegateCommand<object> LoadedCommand { get; }
        public DelegateCommand<object> CancelCommand { get; }
        public DelegateCommand<object> CloseCommand { get; }
        public DelegateCommand<object> TimeSpecifyCommand { get; }
        public DelegateCommand<object> DateSpecifyCommand { get; }
        public DelegateCommand<object> TimerCancelCommand { get; }
        public DelegateCommand<object> OkCommand { get; }
        /// <summary>
        /// These take no parameter because their handlers read the text boxes through the stored
        /// window.
        /// </summary>
        public DelegateCommand TimeTextChangedCommand { get; }
        public DelegateCommand DaysTextChangedCommand { get; }
        /// <summary>
        /// Re-checks only the PIN length and ignores its argument.
        /// </summary>
        public DelegateCommand<object> PinInputTextChangedCommand { get; private set; }


        /// <summary>
        /// ウィンドゥ
        /// </summary>
        private SettingModeBatteryTimerWindow _windowXaml = null;

        /// <summary>
        /// (現在の)PIN
        /// </summary>
        private string _nowPin = null;

        /// <summary>
        /// 現在の
        /// </summary>
        public string NowPin
        {
            // Must hold a string by the time Loaded runs, since SetInitControl calls Replace and
            // Equals on it; OK overwrites it with the password box contents.
            get { return _nowPin; }
            set { SetProperty(ref _nowPin, value); }
        }

        /// <summary>
        /// 今回、設定した残り時間(更新後の値（○H(○Days)）)
        /// </summary>
        private string _updatedRemainTimeValue = "";

        /// <summary>
        /// 今回、設定した残り時間(更新後の値（○H(○Days)）)
        /// </summary>
        public string UpdatedRemainTimeValue
        {
            // Recomputed by GetRemainTimeText after every mode switch and text change, and once
            // more on OK just before OkEvent; set to the no-timer resource text when the
            // cancel-timer box is checked.
            get { return _updatedRemainTimeValue; }
            set { SetProperty(ref _updatedRemainTimeValue, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定の時間チェックボタンの使用可否
        /// </summary>
        private bool _timeSpecifyIsEnabled = false;

        /// <summary>
        /// バッテリー有効期限設定の時間チェックボタンの使用可否
        /// </summary>
        public bool TimeSpecifyIsEnabled
        {
            // The two mode buttons are disabled together only in the no-timer state, at load or
            // through the cancel-timer box, and are enabled together everywhere else.
            get { return _timeSpecifyIsEnabled; }
            set { SetProperty(ref _timeSpecifyIsEnabled, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定の時間チェックボタンのチェック状態
        /// </summary>
        private bool _timeSpecifyIsChecked = false;

        /// <summary>
        /// バッテリー有効期限設定の時間チェックボタンのチェック状態
        /// </summary>
        public bool TimeSpecifyIsChecked
        {
            // GetRemainTimeText branches on this flag and DateSpecifyIsChecked, not on the area
            // visibility, so the summary follows whichever check state is set.
            get { return _timeSpecifyIsChecked; }
            set { SetProperty(ref _timeSpecifyIsChecked, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定の日付チェックボタンの使用可否
        /// </summary>
        private bool _dateSpecifyIsEnabled = false;

        /// <summary>
        /// バッテリー有効期限設定の日付チェックボタンの使用可否
        /// </summary>
        public bool DateSpecifyIsEnabled
        {
            get { return _dateSpecifyIsEnabled; }
            set { SetProperty(ref _dateSpecifyIsEnabled, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定の日付チェックボタンのチェック状態
        /// </summary>
        private bool _dateSpecifyIsChecked = false;

        /// <summary>
        /// バッテリー有効期限設定の日付チェックボタンのチェック状態
        /// </summary>
        public bool DateSpecifyIsChecked
        {
            get { return _dateSpecifyIsChecked; }
            set { SetProperty(ref _dateSpecifyIsChecked, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定の残り(X:00)時間のテキスト使用可否
        /// </summary>
        private bool _timeTextBoxIsEnabled = false;

        /// <summary>
        /// バッテリー有効期限設定の残り(X:00)時間のテキスト使用可否
        /// </summary>
        public bool TimeTextBoxIsEnabled
        {
            get { return _timeTextBoxIsEnabled; }
            set { SetProperty(ref _timeTextBoxIsEnabled, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定の残り(x日)のテキスト使用可否
        /// </summary>
        private bool _daysTextBoxIsEnabled = false;

        /// <summary>
        /// バッテリー有効期限設定の残り(x日)のテキスト使用可否
        /// </summary>
        public bool DaysTextBoxIsEnabled
        {
            get { return _daysTextBoxIsEnabled; }
            set { SetProperty(ref _daysTextBoxIsEnabled, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定の残り(X:00)時間の単位
        /// </summary>
        private string _batteryTimerEndDayTime = "";

        /// <summary>
        /// バッテリー有効期限設定の残り(X:00)時間の単位
        /// </summary>
        public string BatteryTimerEndDayTim
        {
            // Holds the unit caption, taken from the hours or the days resource string depending
            // on the mode.
            get { return _batteryTimerEndDayTime; }
            set { SetProperty(ref _batteryTimerEndDayTime, value); }
        }

        /// <summary>
        /// 残り時間設定（X:00）表示可視(=Visible／Hidden)
        /// </summary>
        private string _endDayAreaTimeVisibility = null;

        /// <summary>
        /// 残り時間設定（X:00）表示可視(=Visible／Hidden)
        /// </summary>
        public string EndDayAreaTimeVisibility
        {
            // The time-specify handler compares this with the literal string Visible to skip work
            // when the hours area is already shown; wherever it is set, the days area is set to
            // the opposite value.
            get { return _endDayAreaTimeVisibility; }
            set { SetProperty(ref _endDayAreaTimeVisibility, value); }
        }

        /// <summary>
        /// 残り日数設定（X日）表示可視(=Visible／Hidden)
        /// </summary>
        private string _endDayAreaDateVisibility = null;

        /// <summary>
        /// 残り日数設定（X日）表示可視(=Visible／Hidden)
        /// </summary>
        public string EndDayAreaDateVisibility
        {
            get { return _endDayAreaDateVisibility; }
            set { SetProperty(ref _endDayAreaDateVisibility, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定の残り(X:00)時間のテキスト内容
        /// </summary>
        private string _timeTextBoxText = null;

        /// <summary>
        /// バッテリー有効期限設定の残り(X:00)時間のテキスト内容
        /// </summary>
        public string TimeTextBoxText
        {
            // Holds the last accepted hours value: the hours text handler puts it back into the
            // box when new input is rejected, and GetRemainTimeText overwrites it in days mode.
            get { return _timeTextBoxText; }
            set { SetProperty(ref _timeTextBoxText, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定の残り(x日)のテキスト内容
        /// </summary>
        private string _daysTextBoxText = null;


        /// <summary>
        /// バッテリー有効期限設定の残り(x日)のテキスト内容
        /// </summary>
        public string DaysTextBoxText
        {
            // Holds the last accepted day count: the days text handler falls back to it, and
            // GetRemainTimeText overwrites it in hours mode.
            get { return _daysTextBoxText; }
            set { SetProperty(ref _daysTextBoxText, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定日付選択ボタン（日付指定）の開始日付
        /// </summary>
        private DateTime _datePickerDateStart;

        /// <summary>
        /// バッテリー有効期限設定日付選択ボタン（日付指定）の開始日付
        /// </summary>
        public DateTime DatePickerDateStart
        {
            // Set at load to the current time, with the end 17520 hours later, bounding the
            // selectable dates.
            get { return _datePickerDateStart; }
            set { SetProperty(ref _datePickerDateStart, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定日付選択ボタン（日付指定）の終了日付
        /// </summary>
        private DateTime _datePickerDateEnd;

        /// <summary>
        /// バッテリー有効期限設定日付選択ボタン（日付指定）の終了日付
        /// </summary>
        public DateTime DatePickerDateEnd
        {
            get { return _datePickerDateEnd; }
            set { SetProperty(ref _datePickerDateEnd, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定タイマ解除チェックボタンのチェック状態
        /// </summary>
        private bool _timerCancelChecked = false;

        /// <summary>
        /// バッテリー有効期限設定タイマ解除チェックボタンのチェック状態
        /// </summary>
        public bool TimerCancelChecked
        {
            // Read at load to choose the no-timer layout; the cancel-timer handler reads the
            // window's check box instead.
            get { return _timerCancelChecked; }
            set { SetProperty(ref _timerCancelChecked, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定ウィンドゥ起動時のタイマ残り時間（更新前の値）
        /// </summary>
        private string _beforeRemainTimeValue = "";

        /// <summary>
        /// バッテリー有効期限設定ウィンドゥ起動時の何日（更新前の値）
        /// </summary>
        private string _beforeRemainDaysValue = "";

        /// <summary>
        /// バッテリー有効期限設定ウィンドゥ.現在のパスワードの表示チェックボタンクリック
        /// </summary>
        public DelegateCommand ShowNowPasswordClick { get; private set; }

        /// <summary>
        /// バッテリー有効期限設定ウィンドゥ.現在のパスワードの表示チェックボタンのチェック状態
        /// </summary>
        private bool _showNowPasswordIsChecked = false;

        /// <summary>
        /// バッテリー有効期限設定ウィンドゥ.現在のパスワードの表示チェックボタンのチェック状態
        /// </summary>
        public bool ShowNowPasswordIsChecked
        {
            get { return _showNowPasswordIsChecked; }
            set { SetProperty(ref _showNowPasswordIsChecked, value); }
        }

        /// <summary>
        /// バッテリー有効期限設定ウィンドゥ.ロード時の（現在の※初期）PIN入力ボックス テキスト変更箇所
        /// </summary>
        public DelegateCommand<object> NowVisiblePinInputTextChangedCommand { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingModeBatteryTimerWindowViewModel()
        {
            //グローバル変数の初期化
            LoadedCommand = new DelegateCommand<object>(Loaded);
            // Cancel and Close share one handler, so closing through the close command also raises
            // CancelEvent.
            CancelCommand = new DelegateCommand<object>(ExecuteCancelCommand);
            CloseCommand = new DelegateCommand<object>(ExecuteCancelCommand);
            TimeSpecifyCommand = new DelegateCommand<object>(ExecuteTimeSpecifyCommand);
            DateSpecifyCommand = new DelegateCommand<object>(ExecuteDateSpecifyCommand);
            TimerCancelCommand = new DelegateCommand<object>(ExecuteTimerCancelCommand);
            OkCommand = new DelegateCommand<object>(ExecuteOkCommand);
            TimeTextChangedCommand = new DelegateCommand(ExecuteTimeTextChangedCommand);
            DaysTextChangedCommand = new DelegateCommand(ExecuteDaysTextChangedCommand);
            PinInputTextChangedCommand = new DelegateCommand<object>(ExecutePinInputTextChangedCommand);
            NowVisiblePinInputTextChangedCommand = new DelegateCommand<object>(ExecuteNowVisiblePinInputTextChangedCommand);
            ShowNowPasswordClick = new DelegateCommand(ExecuteShowNowPasswordClick);
        }

        /// <summary>
        /// 読み込み時
        /// </summary>
        /// <param name="x">バッテリー有効期限設定ウィンドゥ</param>
        public void Loaded(object x)
        {
            // The cast throws InvalidCastException if the parameter is not this dialog's window,
            // and every later use of _windowXaml depends on this assignment.
            _windowXaml = (SettingModeBatteryTimerWindow)x;

            //ウィンドゥ起動時の残り時間を変数に格納
            _beforeRemainTimeValue = TimeTextBoxText;
            // Taken before SetInitControl, which can rewrite both boxes through GetRemainTimeText
            // or clear the hours box in the no-timer case; the hours snapshot is what unchecking
            // the cancel-timer box restores.
            _beforeRemainDaysValue = DaysTextBoxText;

            //初期化
            SetInitControl();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void SetInitControl()
        {
            //前回の選択状況の取得
            //'一つも選択していない場合は初期化
            if (TimeSpecifyIsChecked == false && DateSpecifyIsChecked == false && TimerCancelChecked == false)
            {
                // With no mode chosen, the dialog starts in hours mode.
                TimeSpecifyIsChecked = true;
            }

            //Pinに空白を含んでいる場合は削除
            _windowXaml.NowPasswordBoxPin.Password = NowPin.Replace(UtilClass.GetResourcesString("HistoryDefaultText") , string.Empty);

            //チェックボタンによって残り時間設定を行用可否見出し名称、テキスト可視性の切り替え
            if (TimeSpecifyIsChecked)
            {
                // Hours mode shows the hours area and enables its box; the days box enable flag
                // keeps its previous value.
                TimeSpecifyIsEnabled = true;
                DateSpecifyIsEnabled = true;

                EndDayAreaTimeVisibility = "Visible";
                EndDayAreaDateVisibility = "Hidden";
                TimeTextBoxIsEnabled = true;

                //時間
                BatteryTimerEndDayTim = UtilClass.GetResourcesString("BatteryTimerHoursTitle");

                //残り時間取得
                UpdatedRemainTimeValue = GetRemainTimeText();
            }
            else if (DateSpecifyIsChecked)
            {
                // Days mode mirrors the hours branch, showing the days area and enabling the days
                // box.
                TimeSpecifyIsEnabled = true;
                DateSpecifyIsEnabled = true;

                EndDayAreaTimeVisibility = "Hidden";
                EndDayAreaDateVisibility = "Visible";
                DaysTextBoxIsEnabled = true;

                //日付
                BatteryTimerEndDayTim = UtilClass.GetResourcesString("BatteryTimerNumberOfDays");

                //残り時間取得
                UpdatedRemainTimeValue = GetRemainTimeText();
            }
            else if (TimerCancelChecked)
            {
                // No-timer mode clears both mode checks, disables both mode buttons and both
                // boxes, and empties the hours box, still showing the hours area.
                TimeSpecifyIsChecked = false;
                DateSpecifyIsChecked = false;

                TimeSpecifyIsEnabled = false;
                DateSpecifyIsEnabled = false;

                EndDayAreaTimeVisibility = "Visible";
                TimeTextBoxIsEnabled = false;
                DaysTextBoxIsEnabled = false;
                TimeTextBoxText = "";

                EndDayAreaDateVisibility = "Hidden";
            }

            //PINが未設定場合はOKボタンを非活性
            if (NowPin.Equals(string.Empty) == true)
            {
                // At load only an empty PIN disables OK; from the next change on,
                // SetOkButtonEnabled requires exactly four characters.
                _windowXaml.OKButton.IsEnabled = false;
                _windowXaml.OKButton.IsDefault = false;
            }
            else
            {
                _windowXaml.OKButton.IsEnabled = true;
                _windowXaml.OKButton.IsDefault = true;
            }

            //最大値
            DatePickerDateStart = UtilClass.GetNowDateTime();
            // The picker range ends 17520 hours after now, the same number the hours box accepts
            // as its maximum.
            DatePickerDateEnd = UtilClass.GetNowDateTime().AddHours(17520);
        }

        /// <summary>
        /// キャンセルボタン処理
        /// </summary>
        /// <param name="x"></param>
        private void ExecuteCancelCommand(object x)
        {
            // A null parameter does nothing: no event is raised and no window closes.
            if (x == null)
            {
                return;
            }

            // Raised before closing, so handlers run while the window is still open.
            CancelEvent(this);

            // The parameter must be a Window, or the cast throws.
            Window window = (Window)x;
            SystemCommands.CloseWindow(window);
        }

        /// <summary>
        /// 時間指定
        /// </summary>
        /// <param name="x">Window</param>
        private void ExecuteTimeSpecifyCommand(object x)
        {
            if (x == null)
            {
                return;
            }
            else if (EndDayAreaTimeVisibility == "Visible")
            {
                // In hours mode already, so the hours box keeps its text instead of being rebuilt
                // from the days box.
                return;
            }

            SettingModeBatteryTimerWindow win = (SettingModeBatteryTimerWindow)x;
            EndDayAreaTimeVisibility = "Visible";
            EndDayAreaDateVisibility = "Hidden";

            // Both start at 0, so an empty or non-numeric days box ends as an empty hours box.
            int nowAddDaysTextBoxTextValue = 0;
            int nowTimeTextBoxTextValue = 0;

            //何日でテキストボックス内に数値が存在する場合は
            if (int.TryParse(DaysTextBoxText , out nowAddDaysTextBoxTextValue))
            {
                //日付を時間換算して入力値に設定
                nowTimeTextBoxTextValue = UtilClass.ConvertLimitDaysToHours(nowAddDaysTextBoxTextValue);
            }

            //最大値を取得
            if (nowTimeTextBoxTextValue > 17520)
            {
                // Capped at 17520, the same maximum the hours text handler accepts.
                nowTimeTextBoxTextValue = 17520;
            }

            // Zero or a negative conversion leaves the box empty instead of showing 0, matching
            // the text handler's refusal of 0.
            if (nowTimeTextBoxTextValue > 0)
            {
                TimeTextBoxText = nowTimeTextBoxTextValue.ToString();
            }
            else
            {
                TimeTextBoxText = string.Empty;
            }

            //残り時間取得
            UpdatedRemainTimeValue = GetRemainTimeText();

            //時間に変更
            BatteryTimerEndDayTim = UtilClass.GetResourcesString("BatteryTimerHoursTitle");

            //テキストボックスを活性化
            TimeTextBoxIsEnabled = true;

            //OKボタン活性有無を判定
            SetOkButtonEnabled();
        }

        /// <summary>
        /// 日付指定
        /// </summary>
        /// <param name="x">Window</param>
        private void ExecuteDateSpecifyCommand(object x)
        {
            if (x == null)
            {
                return;
            }
            else if (EndDayAreaDateVisibility == "Visible")
            {
                // In days mode already, so nothing is converted.
                return;
            }

            SettingModeBatteryTimerWindow win = (SettingModeBatteryTimerWindow)x;
            EndDayAreaTimeVisibility = "Hidden";
            EndDayAreaDateVisibility = "Visible";

            // An empty or non-numeric hours box yields 0 days, and both boxes are emptied below.
            int nowAddHoursTextBoxTextValue = 0;
            int nowDaysTextBoxTextValue = 0;

            //時間でテキストボックス内に数値が存在する場合は
            if (int.TryParse(TimeTextBoxText , out nowAddHoursTextBoxTextValue))
            {
                //時間を日付換算して入力値に設定
                nowDaysTextBoxTextValue = UtilClass.ConvertLimitHoursToDays(nowAddHoursTextBoxTextValue);
            }

            //最大値を取得
            if (nowDaysTextBoxTextValue > 730)
            {
                // Capped at 730, the maximum the days text handler accepts.
                nowDaysTextBoxTextValue = 730;
            }

            // A positive day count fills both boxes; otherwise both are emptied.
            if (nowDaysTextBoxTextValue > 0)
            {
                TimeTextBoxText = (nowAddHoursTextBoxTextValue + 1).ToString();
                DaysTextBoxText = nowDaysTextBoxTextValue.ToString();
            }
            else
            {
                TimeTextBoxText = string.Empty;
                DaysTextBoxText = string.Empty;
            }

            //残り時間取得
            UpdatedRemainTimeValue = GetRemainTimeText();

            //日付に変更
            BatteryTimerEndDayTim = UtilClass.GetResourcesString("BatteryTimerNumberOfDays");

            //テキストボックスを活性化
            DaysTextBoxIsEnabled = true;

            //OKボタン活性有無を判定
            SetOkButtonEnabled();
        }

        /// <summary>
        /// タイマ解除
        /// </summary>
        /// <param name="x">Window</param>
        private void ExecuteTimerCancelCommand(object x)
        {
            if (x == null)
            {
                return;
            }

            // The choice below reads the window's check box, not TimerCancelChecked.
            SettingModeBatteryTimerWindow win = (SettingModeBatteryTimerWindow)x;

            //タイマ解除押下の場合はタイマ解除、押下されていない場合は、ウィンドウ起動時の状態で表示する
            if (win.TimerCancelCheckBox.IsChecked.Value)
            {
                //タイマ解除
                UpdatedRemainTimeValue = UtilClass.GetResourcesString("BatteryTimerNoTimerSetting");
                // With both mode checks cleared, later GetRemainTimeText calls return the no-timer
                // text, since neither of its branches runs.
                TimeSpecifyIsChecked = false;
                DateSpecifyIsChecked = false;
                TimeSpecifyIsEnabled = false;
                DateSpecifyIsEnabled = false;
                BatteryTimerEndDayTim = UtilClass.GetResourcesString("BatteryTimerHoursTitle");
                EndDayAreaTimeVisibility = "Visible";
                EndDayAreaDateVisibility = "Hidden";
                TimeTextBoxIsEnabled = false;
                DaysTextBoxIsEnabled = false;
                TimeTextBoxText = "";

                // SetOkButtonEnabled runs after this branch and resets these flags from the PIN
                // length, so a PIN that is not four characters still leaves OK disabled.
                _windowXaml.OKButton.IsEnabled = true;
                _windowXaml.OKButton.IsDefault = true;
            }
            else
            {
                //前回時間を設定
                TimeTextBoxText = _beforeRemainTimeValue;

                //前回値を元に戻す
                TimeSpecifyIsChecked = true;
                // Unchecking returns to hours mode with the hours value captured at load, and
                // enables both boxes.
                TimeSpecifyIsEnabled = true;
                DateSpecifyIsEnabled = true;
                EndDayAreaTimeVisibility = "Visible";
                TimeTextBoxIsEnabled = true;
                DaysTextBoxIsEnabled = true;
                EndDayAreaDateVisibility = "Hidden";

                //残り時間取得
                UpdatedRemainTimeValue = GetRemainTimeText();
            }
            //OKボタンの活性可否
            SetOkButtonEnabled();
        }

        /// <summary>
        /// OKボタン
        /// </summary>
        /// <param name="x">Window</param>
        private void ExecuteOkCommand(object x)
        {
            // A null parameter skips everything, including the PIN copy and OkEvent.
            if (x == null)
            {
                return;
            }

            //残り時間取得
            UpdatedRemainTimeValue = GetRemainTimeText();

            // NowPin takes the password box contents before OkEvent, so subscribers see the PIN as
            // it was typed.
            NowPin = _windowXaml.NowPasswordBoxPin.Password;

            // Raised before the window given as parameter is closed.
            OkEvent(this);

            Window window = (Window)x;
            SystemCommands.CloseWindow(window);
        }

        /// <summary>
        /// 残り時間設定テキスト変更時
        /// </summary>
        private void ExecuteTimeTextChangedCommand()
        {
            // Reads the control's live text, while TimeTextBoxText holds the last accepted value.
            // Rejected input (not an integer, over 17520, or 0) is replaced by that value. For
            // example, if 2000 was accepted and the text becomes 20000, the box reverts to 2000.
            if (_windowXaml.TimeTextBox.Text.Length > 0)
            {
                if (UtilClass.IsCheckInteger(_windowXaml.TimeTextBox.Text))
                {
                    int val;
                    // If the digits overflow Int32, TryParse fails and neither the box nor
                    // TimeTextBoxText changes.
                    if (Int32.TryParse(_windowXaml.TimeTextBox.Text , out val))
                    {
                        if (val > 17520)
                        {
                            _windowXaml.TimeTextBox.Text = TimeTextBoxText;
                        }
                        else
                        {
                            //0を入力してはいけない
                            if (val == 0)
                            {
                                _windowXaml.TimeTextBox.Text = TimeTextBoxText;
                            }
                            else
                            {
                                // SetOkButtonEnabled resets these flags at the end of the handler,
                                // so the PIN length decides the final state.
                                _windowXaml.OKButton.IsEnabled = true;
                                _windowXaml.OKButton.IsDefault = true;

                                TimeTextBoxText = val.ToString();
                                _windowXaml.TimeTextBox.Text = TimeTextBoxText;
                            }
                        }
                    }
                }
                else
                {
                    _windowXaml.TimeTextBox.Text = TimeTextBoxText;
                }
            }
            else
            {
                // An empty box clears the stored hours but leaves the days box alone; in hours
                // mode GetRemainTimeText then returns the no-timer text.
                TimeTextBoxText = string.Empty;
            }

            //残り時間取得
            UpdatedRemainTimeValue = GetRemainTimeText();

            //OKボタンの活性可否
            SetOkButtonEnabled();
        }

        /// <summary>
        /// なん日テキスト変更時
        /// </summary>
        private void ExecuteDaysTextChangedCommand()
        {
            // Same scheme as the hours handler, with a limit of 730 and DaysTextBoxText as the
            // fallback value.
            if (_windowXaml.DaysTextBox.Text.Length > 0)
            {
                if (UtilClass.IsCheckInteger(_windowXaml.DaysTextBox.Text))
                {
                    int val;
                    if (Int32.TryParse(_windowXaml.DaysTextBox.Text , out val))
                    {
                        if (val > 730)
                        {
                            _windowXaml.DaysTextBox.Text = DaysTextBoxText;
                        }
                        else
                        {

                            //0を入力してはいけない
                            if (val == 0)
                            {
                                _windowXaml.DaysTextBox.Text = DaysTextBoxText;
                            }
                            else
                            {
                                _windowXaml.OKButton.IsEnabled = true;
                                _windowXaml.OKButton.IsDefault = true;

                                DaysTextBoxText = val.ToString();
                                _windowXaml.DaysTextBox.Text = DaysTextBoxText;
                            }
                        }
                    }

                }
                else
                {
                    _windowXaml.DaysTextBox.Text = DaysTextBoxText;
                }
            }
            else
            {
                // Unlike the hours handler, emptying the days box clears the stored hours as well.
                DaysTextBoxText = string.Empty;
                TimeTextBoxText = string.Empty;
            }

            //残り時間取得
            UpdatedRemainTimeValue = GetRemainTimeText();

            //OKボタンの活性可否
            SetOkButtonEnabled();
        }

        /// <summary>
        /// 残り時間合計取得
        /// </summary>
        /// <returns>残り時間X時間(X日X時間)</returns>
        private string GetRemainTimeText()
        {
            // Starts as the no-timer text. It is returned unchanged when neither mode is checked,
            // when the active box does not parse, or in hours mode when the value is 0 or less.
            string nowRemainTime = UtilClass.GetResourcesString("BatteryTimerNoTimerSetting");
            int nowTimeValue = 0;
            int nowDaysValue = 0;
            DateTime nowDateTime = UtilClass.GetNowDateTime();
            string nowSpaceValue = string.Empty;

            //時間指定の場合
            if (TimeSpecifyIsChecked == true)
            {
                //時間テキストボックスに値があれば
                if (int.TryParse(TimeTextBoxText , out nowTimeValue))
                {
                    //値が0以上であれば
                    if (nowTimeValue > 0)
                    {
                        // Pads on the left with two spaces for each digit short of five. For 24,
                        // which has two digits, three rounds add six spaces; 17520 and longer
                        // numbers get none.
                        for (int i = 0 ; i < 5 - nowTimeValue.ToString().Length ; i++)
                        {
                            nowSpaceValue += "  ";
                        }

                        //時間X時間(X日X時間)という文言を作成
                        nowDateTime = UtilClass.ConvertLimitHoursToDate(nowTimeValue);

                        nowRemainTime = nowSpaceValue +
                                           nowTimeValue.ToString() +
                                           UtilClass.GetResourcesString("BatteryTimerHours") +
                                           "(" + UtilClass.FormatDate(nowDateTime) + ")";
                        // In hours mode the days box is rewritten as one more than the count the
                        // utility returns for the computed date.
                        nowDaysValue = UtilClass.ConvertLimitDateToDays(nowDateTime) + 1;

                        //日付テキストボックスにデータを格納
                        DaysTextBoxText = nowDaysValue.ToString();
                    }
                }
            }
            //なん日指定の場合
            else if (DateSpecifyIsChecked == true)
            {
                //日付テキストボックスに値があれば
                if (int.TryParse(DaysTextBoxText , out nowDaysValue))
                {
                    // In days mode the date is counted forward from now in days, and the hours box
                    // is rewritten with the converted hours.
                    nowDateTime = UtilClass.GetNowDateTime().AddDays(nowDaysValue);

                    nowTimeValue = UtilClass.ConvertLimitDaysToHours(nowDaysValue);

                    for (int i = 0 ; i < 5 - nowTimeValue.ToString().Length ; i++)
                    {
                        nowSpaceValue += "  ";
                    }

                    //時間X時間(X日X時間)という文言を作成
                    nowRemainTime = nowSpaceValue +
                                        nowTimeValue.ToString() +
                                        UtilClass.GetResourcesString("BatteryTimerHours") +
                                        "(" + UtilClass.FormatDate(nowDateTime) + ")";

                    //時間テキストボックスにデータを格納
                    TimeTextBoxText = nowTimeValue.ToString();

                }
            }
            return nowRemainTime;
        }

        /// <summary>
        /// PIN入力TextChanged処理
        /// </summary>
        /// <param name="x">Window</param>
        private void ExecutePinInputTextChangedCommand(object x)
        {
            SetOkButtonEnabled();
        }

        /// <summary>
        /// OKボタンの活性制御
        /// </summary>
        private void SetOkButtonEnabled()
        {
            //現在のパスワードが4桁か
            if (_windowXaml.NowPasswordBoxPin.Password.Length != 4)
            {
                // OK and its Enter-key default role depend only on the current PIN being exactly
                // four characters; the hours and days values play no part.
                _windowXaml.OKButton.IsEnabled = false;
                _windowXaml.OKButton.IsDefault = false;
            }
            else
            {
                _windowXaml.OKButton.IsEnabled = true;
                _windowXaml.OKButton.IsDefault = true;
            }
        }

        /// <summary>
        /// 現在のパスワード表示CheckBox クリック
        /// </summary>
        private void ExecuteShowNowPasswordClick()
        {
            if (ShowNowPasswordIsChecked)
            {
                //Pinを表示
                //パスワードテキストをパスに格納
                _windowXaml.NowPasswordBoxPin.Visibility = Visibility.Hidden;
                // Shows the plain text box in place of the password box and copies the PIN into
                // it; from then on the text-changed command keeps the password box in step.
                _windowXaml.NowVisiblePasswordBoxPin.Visibility = Visibility.Visible;
                _windowXaml.NowVisiblePasswordBoxPin.Text = _windowXaml.NowPasswordBoxPin.Password;
            }
            else
            {
                //Pinを非表示
                _windowXaml.NowPasswordBoxPin.Visibility = Visibility.Visible;
                // Hiding needs no copy back, because edits in the visible box were already passed
                // into the password box.
                _windowXaml.NowVisiblePasswordBoxPin.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// パスワード表示テキストボックスのTextChanged処理
        /// </summary>
        /// <param name="x">TextBox</param>
        private void ExecuteNowVisiblePinInputTextChangedCommand(object x)
        {
            // The parameter must be the visible TextBox. Its text becomes the password, so OK,
            // which reads only the password box, sees edits made while the PIN was shown.
            TextBox visibleTextBox = (TextBox)x;
            _windowXaml.NowPasswordBoxPin.Password = visibleTextBox.Text;
        }
    }
}
