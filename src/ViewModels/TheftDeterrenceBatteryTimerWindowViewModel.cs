/*
 * Runs a dialog that sets a battery timer as a number of hours or as an end date from a date
 * picker, or turns the timer off with a cancel checkbox. TimeTextBoxText and TimerCancelChecked
 * must already hold their starting values when Loaded runs. Loaded keeps the window, and later
 * handlers read its text box, date picker, checkbox and OK button directly. Each radio, text or
 * date change rebuilds UpdatedRemainTimeValue with GetRemainTimeText and takes its bracketed end
 * date into BatteryTimerHoursAndDateText with GetLimitDateText. SetOkButtonEnabled then decides
 * the OK button. OK and Cancel raise OkEvent or CancelEvent before closing the window passed in.
 */
using FennoNia.Models;
using FennoNia.Util;
using FennoNia.Views;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Windows;

namespace FennoNia.ViewModels
{
    public class TheftDeterrenceBatteryTimerWindowViewModel : BindableBase
    { 
        /// <summary>
        /// Reads the singleton on every access. Its lock and timer values can override the OK
        /// button rule and the remaining-time text.
        /// </summary>
        private SingletonDataModel _singletonData => SingletonDataModel.Instance;
        /// <summary>
        /// Set only in Loaded and null before it. The text, date and OK-button handlers dereference
        /// it, so they must not run before Loaded.
        /// </summary>
        private TheftDeterrenceBatteryTimerWindow _windowXaml;
        private bool _timeSpecifyIsEnabled;
        private bool _timeSpecifyIsChecked;
        private bool _dateSpecifyIsEnabled;
        private bool _dateSpecifyIsChecked;
        private bool _timeTextBoxIsEnabled;
        /// <summary>
        /// Holds "Visible" or "Hidden". The time and date radio handlers also use it as the
        /// current-mode flag, returning early when their own area is already "Visible".
        /// </summary>
        private string _endDayAreaTimeVisibility;
        private string _endDayAreaDateVisibility;
        private string _timeTextBoxText;
        private string _batteryTimerHoursAndDateText;
        private DateTime _datePickerTextBoxText;
        private DateTime _datePickerDateStart;
        private DateTime _datePickerDateEnd;
        private bool _timerCancelChecked;
        /// <summary>
        /// Holds the text GetRemainTimeText built most recently, either a padded hour count with
        /// its date in brackets or a resource string. OkEvent subscribers read it after
        /// ExecuteOkCommand refreshes it.
        /// </summary>
        private string _updatedRemainTimeValue = "";
        private string _batteryTimerEndDayTime = "";
        /// <summary>
        /// Stores the last date that passed the range check in
        /// ExecuteDateTextSelectedDateChangedCommand. An out-of-range pick is rolled back to it.
        /// Until the first pick it holds the time of construction.
        /// </summary>
        private DateTime _beforeDatePickerTextBoxText = UtilClass.GetNowDateTime();
        /// <summary>
        /// The hour text at Loaded. SetOkButtonEnabled compares against it, and unchecking the
        /// cancel box restores it.
        /// </summary>
        private string _beforeRemainTimeValue = "";

        public delegate void CancelEventHandler(object sender);

        /// <summary>
        /// Raised from ExecuteCancelCommand, which the Cancel and Close commands share, before the
        /// window closes.
        /// </summary>
        public event CancelEventHandler CancelEvent;

        public delegate void OkEventHandler(object sender);

        /// <summary>
        /// Raised from ExecuteOkCommand after UpdatedRemainTimeValue is recomputed, so handlers see
        /// the final text.
        /// </summary>
        public event OkEventHandler OkEvent;

        /// <summary>
        /// 起動処理のコマンドを取得します。
        /// </summary>
        public DelegateCommand<object> LoadedCommand { get; }

        /// <summary>
        /// 処理キャンセルのコマンドを取得します。
        /// </summary>
        public DelegateCommand<object> CancelCommand { get; }

        /// <summary>
        /// 処理キャンセルのコマンドを取得します。
        /// </summary>
        public DelegateCommand<object> CloseCommand { get; }

        public DelegateCommand<object> TimeSpecifyCommand { get; }

        public DelegateCommand<object> DateSpecifyCommand { get; }

        public DelegateCommand<object> TimerCancelCommand { get; }

        public DelegateCommand<object> OkCommand { get; }

        public DelegateCommand TimeTextChangedCommand { get; }

        public DelegateCommand DateTextSelectedDateChangedCommand { get; }

        /// <summary>
        /// 日時と残り時間を設定または取得します。
        /// </summary>
        public string UpdatedRemainTimeValue
        {
            get
            {
                return this._updatedRemainTimeValue;
            }
            set
            {
                SetProperty(ref this._updatedRemainTimeValue, value);
            }
        }

        /// <summary>
        /// 時間の指定のラジオボタンの有効または無効を設定または取得
        /// </summary>
        public bool TimeSpecifyIsEnabled
        {
            get { return this._timeSpecifyIsEnabled; }
            set { SetProperty(ref this._timeSpecifyIsEnabled, value); }
        }

        /// <summary>
        /// 時間の指定のラジオボタンのを設定または取得
        /// </summary>
        public bool TimeSpecifyIsChecked
        {
            get { return this._timeSpecifyIsChecked; }
            set { SetProperty(ref this._timeSpecifyIsChecked, value); }
        }

        /// <summary>
        /// 日付の指定のラジオボタンの有効または無効を設定または取得
        /// </summary>
        public bool DateSpecifyIsEnabled
        {
            get { return this._dateSpecifyIsEnabled; }
            set { SetProperty(ref this._dateSpecifyIsEnabled, value); }
        }

        /// <summary>
        /// 日付の指定のラジオボタンのを設定または取得
        /// </summary>
        public bool DateSpecifyIsChecked
        {
            get { return this._dateSpecifyIsChecked; }
            set { SetProperty(ref this._dateSpecifyIsChecked, value); }
        }

        /// <summary>
        /// 時間の指定の錠期間のテキストボックスのを設定または取得
        /// </summary>
        public bool TimeTextBoxIsEnabled
        {
            get { return this._timeTextBoxIsEnabled; }
            set { SetProperty(ref this._timeTextBoxIsEnabled, value); }
        }


        /// <summary>
        /// 錠期間のラベルの時刻または終了日を込みの時刻テキストを設定または取得
        /// </summary>
        public string BatteryTimerEndDayTim
        {
            get
            {
                return this._batteryTimerEndDayTime;
            }
            set
            {
                SetProperty(ref this._batteryTimerEndDayTime, value);
            }
        }
        /// <summary>
        /// 錠期間の実施日ラベル表示または非表示を設定または取得
        /// </summary>
        public string EndDayAreaTimeVisibility
        {
            get { return this._endDayAreaTimeVisibility; }
            set { SetProperty(ref this._endDayAreaTimeVisibility, value); }
        }

        /// <summary>
        /// 錠期間の実施日ラベル表示または非表示を設定または取得
        /// </summary>
        public string EndDayAreaDateVisibility
        {
            get { return this._endDayAreaDateVisibility; }
            set { SetProperty(ref this._endDayAreaDateVisibility, value); }
        }

        /// <summary>
        /// 時間テキストボックスのテキストを設定または取得
        /// </summary>
        public string TimeTextBoxText
        {
            get { return this._timeTextBoxText; }
            set { SetProperty(ref this._timeTextBoxText, value); }
        }


        /// <summary>
        /// 残り時間の時間表記と終了日が含まれた表記を設定および取得
        /// </summary>
        public string BatteryTimerHoursAndDateText
        {
            get { return this._batteryTimerHoursAndDateText; }
            // The setter stores the "BatteryTimerHours" resource text in front of the given value.
            // Reading the property and assigning it back would therefore add the prefix twice.
            set { SetProperty(ref this._batteryTimerHoursAndDateText, UtilClass.GetResourcesString("BatteryTimerHours") + value); }
        }

        /// <summary>
        /// 日付ピッカーのテキストボックスのDateTimeを設定および取得
        /// </summary>
        public DateTime DatePickerTextBoxText
        {
            get { return this._datePickerTextBoxText; }
            set { SetProperty(ref this._datePickerTextBoxText, value); }
        }

        /// <summary>
        /// 日付ピッカーの開始日を設定および取得
        /// </summary>
        public DateTime DatePickerDateStart
        {
            get { return this._datePickerDateStart; }
            set { SetProperty(ref this._datePickerDateStart, value); }
        }

        /// <summary>
        /// 日付ピッカーの最終日を設定および取得
        /// </summary>
        public DateTime DatePickerDateEnd
        {
            get { return this._datePickerDateEnd; }
            set { SetProperty(ref this._datePickerDateEnd, value); }
        }
        /// <summary>
        /// タイマーキャンセルチェックボックスのチェックを設定および取得
        /// </summary>
        public bool TimerCancelChecked
        {
            get { return this._timerCancelChecked; }
            set { SetProperty(ref this._timerCancelChecked, value); }
        }

        public TheftDeterrenceBatteryTimerWindowViewModel()
        {
            // Commandの生成
            this.LoadedCommand = new DelegateCommand<object>(this.Loaded);
            this.CancelCommand = new DelegateCommand<object>(this.ExecuteCancelCommand);
            // Close reuses the cancel handler, so closing the window also raises CancelEvent.
            this.CloseCommand = new DelegateCommand<object>(this.ExecuteCancelCommand);
            this.TimeSpecifyCommand = new DelegateCommand<object>(this.ExecuteTimeSpecifyCommand);
            this.DateSpecifyCommand = new DelegateCommand<object>(this.ExecuteDateSpecifyCommand);
            this.TimerCancelCommand = new DelegateCommand<object>(this.ExecuteTimerCancelCommand);
            this.OkCommand = new DelegateCommand<object>(this.ExecuteOkCommand);
            this.TimeTextChangedCommand = new DelegateCommand(this.ExecuteTimeTextChangedCommand);
            this.DateTextSelectedDateChangedCommand = new DelegateCommand(this.ExecuteDateTextSelectedDateChangedCommand);
        }

        /// <summary>
        /// 起動時処理
        /// </summary>
        public void Loaded(object x)
        {
            // The command parameter must be this window type, or the cast throws.
            TheftDeterrenceBatteryTimerWindow view = (TheftDeterrenceBatteryTimerWindow)x;
            

            // Viewを保持させておく(ダイアログ制御用運用)
            this._windowXaml = view;
            // This captures whatever TimeTextBoxText held before Loaded, so that value must be
            // assigned first for the OK rule and the restore on uncheck to work.
            this._beforeRemainTimeValue = this.TimeTextBoxText;
            SetInitControl();
        }

        /// <summary>
        /// Starts in hour mode with the time area shown and OK disabled. The OK button is not
        /// re-evaluated here, so it stays off until the first change handler calls
        /// SetOkButtonEnabled. If TimerCancelChecked is already true, the radios and text box are
        /// disabled and the text is cleared afterwards, replacing the hour-mode texts computed just
        /// before.
        /// </summary>
        private void SetInitControl()
        {
          
            // 指導時のは時間の指定のラジオボタンのの設定
            this.TimeSpecifyIsEnabled = true;

            // 指導時のは時間の指定のラジオボタンのの設定
            this.TimeSpecifyIsChecked = true;

            // 指導時のは時間の指定のラジオボタンの設定
            this.DateSpecifyIsEnabled = true;

            // 指導時のは時間の指定の錠期間のラベル（実施日）の表示設定を制御
            this.EndDayAreaTimeVisibility = "Visible";

            // 指導時のは時間の指定の錠期間のラベル（実施日）の表示設定を制御
            this.EndDayAreaDateVisibility = "Hidden";

            // 指導時のは時間の指定の錠期間のラベル（実施日）の表示設定を制御
            this.TimeTextBoxIsEnabled = true;

            // 時間表示テキストと日時の表示領域を表示
            this.UpdatedRemainTimeValue = GetRemainTimeText();

            //残り時間と会体の終了日時領宇治を設定
            this.BatteryTimerHoursAndDateText = GetLimitDateText(this.UpdatedRemainTimeValue);
    

            // OKボタンに非アクティブ（利用不可）を指定
            _windowXaml.OKButton.IsEnabled = false;

            // OKボタンにEnterの有効等性を指定
            _windowXaml.OKButton.IsDefault = false;


            // 解除が含まれていた場合にはUIを設定しておく
            if (this.TimerCancelChecked == true)
            {
                // 時刻の指定を非表示
                this.TimeSpecifyIsChecked = false;

                // 日付の指定を非表示
                this.DateSpecifyIsChecked = false;

                // 時刻の指定につきちを不可に指定
                this.TimeSpecifyIsEnabled = false;

                // 日付の指定タブを不可に指定
                this.DateSpecifyIsEnabled = false;

                // Keeping the time area "Visible" makes a later time-radio click return early, the
                // same as in the starting state.
                this.EndDayAreaTimeVisibility = "Visible";

                this.TimeTextBoxIsEnabled = false;

                this.TimeTextBoxText = "";

                this.EndDayAreaDateVisibility = "Hidden";

                //残り時間と会体の終了日時領宇治を設定
                this.UpdatedRemainTimeValue = UtilClass.GetResourcesString("BatteryTimerNoTimerSetting");
                this.BatteryTimerHoursAndDateText = GetLimitDateText(this.UpdatedRemainTimeValue);
            }

            // 日付のピッカーの開始日に本日の日時を指定
            this.DatePickerDateStart = UtilClass.GetNowDateTime();

            // 日付のピッカーの最終日に本日から2年後の日時を指定
            this.DatePickerDateEnd = UtilClass.GetNowDateTime().AddHours(17520d);
        }

        /// <summary>
        /// キャンセルボタンクリック時の処理
        /// </summary>
        private void ExecuteCancelCommand(object x)
        {
            // A null parameter returns before the event is raised, so nothing is signalled and no
            // window closes.
            if (x == null) return;

            // ビジネス要件のイベントを通知
            CancelEvent.Invoke(this);

            Window w = (Window)x;

            SystemCommands.CloseWindow(w);
        }

        /// <summary>
        /// 時間の指定ラジオボタンのに時刻を表示
        /// </summary>
        private void ExecuteTimeSpecifyCommand(object x)
        {
            // The early return means a click on the already active time mode does not recompute
            // the hours. In the starting state the area is already "Visible", so a first click
            // does nothing.
            if (x == null) return;
            else if (this.EndDayAreaTimeVisibility == "Visible") return; 


            TheftDeterrenceBatteryTimerWindow view = (TheftDeterrenceBatteryTimerWindow)x;

            this.EndDayAreaTimeVisibility = "Visible";
            this.EndDayAreaDateVisibility = "Hidden";

            DateTime limitDate = DatePickerTextBoxText;
            // Converts the picked end date back to hours and clamps the result to 17520. For
            // example, a date that converts to 18000 becomes "17520" in the text box.
            int convHourValue = UtilClass.ConvertLimitDateToHours(limitDate);

            if (convHourValue > 17520)
            {
                convHourValue = 17520;
            }


            // Zero hours gives an empty box, so GetRemainTimeText finds no positive number and
            // falls back to the no-timer text, or to the lock text when the lock condition holds.
            if (convHourValue.Equals(0))
            {
                this.TimeTextBoxText = string.Empty;
            }
            else
            {
                this.TimeTextBoxText = convHourValue.ToString();
            }

            this.UpdatedRemainTimeValue = GetRemainTimeText();
            this.BatteryTimerHoursAndDateText = GetLimitDateText(this.UpdatedRemainTimeValue);
            SetOkButtonEnabled(); 

        }

        /// <summary>
        /// 日付の指定ラジオボタンの日付を表示
        /// </summary>
        private void ExecuteDateSpecifyCommand(object x)
        {
            if (x == null) return;
            else if (this.EndDayAreaDateVisibility == "Visible") return;

            TheftDeterrenceBatteryTimerWindow view = (TheftDeterrenceBatteryTimerWindow)x;

            this.EndDayAreaTimeVisibility = "Hidden";
            this.EndDayAreaDateVisibility = "Visible";
            int limitHours = 0;

            // Only a parseable hour count moves the picker and refreshes the texts. For example,
            // "48" sets the picker to ConvertLimitHoursToDate(48).
            if (int.TryParse(this.TimeTextBoxText, out limitHours))
            {
                this.DatePickerTextBoxText = UtilClass.ConvertLimitHoursToDate(limitHours);
                this.UpdatedRemainTimeValue = GetRemainTimeText();
                this.BatteryTimerHoursAndDateText = GetLimitDateText(this.UpdatedRemainTimeValue);
            }
            else
            {
                // Empty or non-numeric text resets the picker to now and leaves the remaining-time
                // texts unchanged.
                this.DatePickerTextBoxText = UtilClass.GetNowDateTime();
            }

            SetOkButtonEnabled();
        }

        /// <summary>
        /// タイマーキャンセルチェックボックスのをセットした場合の制御処理
        /// </summary>
        private void ExecuteTimerCancelCommand(object x)
        {
            if (x == null) return;

            TheftDeterrenceBatteryTimerWindow view = (TheftDeterrenceBatteryTimerWindow)x;

            // The checkbox state is read from the view passed in, not from TimerCancelChecked.
            // Checking it clears the text box. OK is then enabled unless the starting text was
            // also empty, or the lock rule in SetOkButtonEnabled decides otherwise.
            if (view.TimerCancelCheckBox.IsChecked.Value)
            {

                //残り時間と会体の終了日時領宇治を設定
                this.UpdatedRemainTimeValue = UtilClass.GetResourcesString("BatteryTimerNoTimerSetting");
                this.BatteryTimerHoursAndDateText = GetLimitDateText(this.UpdatedRemainTimeValue);

                // 時刻の指定のラジオボタンのOFFにセット
                this.TimeSpecifyIsChecked = false;

                // 日付の指定のラジオボタンのOFFにセット
                this.DateSpecifyIsChecked = false;

                // 時間の指定のラジオボタンのを無効化
                this.TimeSpecifyIsEnabled = false;

                // 日付の指定のラジオボタンのを無効化
                this.DateSpecifyIsEnabled = false;
                this.EndDayAreaTimeVisibility = "Visible";
                this.TimeTextBoxIsEnabled = false;
                // TimeTextBoxTextを空欄に設定
                this.TimeTextBoxText = "";
                this.EndDayAreaDateVisibility = "Hidden";

                SetOkButtonEnabled();
            }
            else
            {
                // 解除前の錠期間を取得
                this.TimeTextBoxText = this._beforeRemainTimeValue;



                // 時刻の指定のラジオボタンのONにセット
                this.TimeSpecifyIsChecked = true;


                // 時間の指定のラジオボタンのを有効化
                this.TimeSpecifyIsEnabled = true;

                // 日付の指定のラジオボタンのを有効化
                this.DateSpecifyIsEnabled = true;
                // Unchecking returns to hour mode with the starting hours, so SetOkButtonEnabled
                // normally sees no change and disables OK.
                this.EndDayAreaTimeVisibility = "Visible";
                this.TimeTextBoxIsEnabled = true;
                this.EndDayAreaDateVisibility = "Hidden";

                //残り時間と会体の終了日時領宇治を設定
                this.UpdatedRemainTimeValue = GetRemainTimeText();
                this.BatteryTimerHoursAndDateText = GetLimitDateText(this.UpdatedRemainTimeValue);

                SetOkButtonEnabled();
            }
        }

        /// <summary>
        /// OKボタンクリック時の処理
        /// </summary>
        private void ExecuteOkCommand(object x)
        {
            // UpdatedRemainTimeValue is refreshed before OkEvent so subscribers read the final
            // text. The window passed in is closed afterwards.
            if (x == null) return;

            // 残り時間を更新
            this.UpdatedRemainTimeValue = GetRemainTimeText();

            // ビジネス要件のイベントを通知
            OkEvent.Invoke(this);

            Window w = (Window)x;

            SystemCommands.CloseWindow(w);
        }
        /// <summary>
        /// 時間の指定の制御
        /// </summary>
        private void ExecuteTimeTextChangedCommand()
        {
            // Reads the text box directly rather than the bound property. TimeTextBoxText keeps
            // the last accepted value, and rejected input is replaced with it.
            if (_windowXaml.TimeTextBox.Text.Length > 0)
            {
                if (UtilClass.IsCheckInteger(_windowXaml.TimeTextBox.Text))
                {

                    // If IsCheckInteger accepts text that int.TryParse cannot parse, neither
                    // branch runs and the box keeps the raw text.
                    if (int.TryParse(this._windowXaml.TimeTextBox.Text, out int num))
                    {
                        // Values above 17520 and zero are both rejected. For example, typing
                        // "20000" over "48" puts "48" back.
                        if (num > 17520)
                        {
                            _windowXaml.TimeTextBox.Text = this.TimeTextBoxText;
                        }
                        else
                        {
                            if (num == 0)
                            {
                                _windowXaml.TimeTextBox.Text = this.TimeTextBoxText;
                            }
                            else
                            {
                                // OKボタンにアクティブ（利用可）を指定
                                _windowXaml.OKButton.IsEnabled = true;

                                // OKボタンにEnterの有効等性を指定
                                _windowXaml.OKButton.IsDefault = true;

                                // Writing num.ToString() back normalises the box, so "007" becomes
                                // "7". The OK settings made just above are provisional, because
                                // SetOkButtonEnabled runs at the end and its decision wins.
                                this.TimeTextBoxText = num.ToString();
                                _windowXaml.TimeTextBox.Text = this.TimeTextBoxText;
                            }
                        }
                    }
                }
                else
                {
                    _windowXaml.TimeTextBox.Text = this.TimeTextBoxText;
                }
            }
            else
            {
                // Clearing the box is accepted. The remaining-time text then falls back to the
                // no-timer or lock text.
                this.TimeTextBoxText = string.Empty;
            }

            //残り時間と会体の終了日時領宇治を設定
            this.UpdatedRemainTimeValue = GetRemainTimeText();
            this.BatteryTimerHoursAndDateText = GetLimitDateText(this.UpdatedRemainTimeValue);

            SetOkButtonEnabled();
        }

        /// <summary>
        /// 日付の指定日付ピッカーの処理
        /// </summary>
        private void ExecuteDateTextSelectedDateChangedCommand()
        {
            // A date outside the picker's start and end days is rolled back to the last accepted
            // date. A null SelectedDate compares false on both sides and is not rolled back.
            if (this.DatePickerDateStart.Date > _windowXaml.LimitDatePicker.SelectedDate || this.DatePickerDateEnd.Date < _windowXaml.LimitDatePicker.SelectedDate)
            {
                this.DatePickerTextBoxText = this._beforeDatePickerTextBoxText;
            }
            //残り時間と会体の終了日時領宇治を設定
            this.UpdatedRemainTimeValue = GetRemainTimeText();
            this.BatteryTimerHoursAndDateText = GetLimitDateText(this.UpdatedRemainTimeValue);

            // In date mode GetRemainTimeText has just set the text box to the converted hours plus
            // one. This line runs later and overwrites it with the converted hours without the
            // extra hour.
            DateTime datevalue = this.DatePickerTextBoxText;
            this.TimeTextBoxText = UtilClass.ConvertLimitDateToHours(datevalue).ToString();
            // Records the date as the new rollback point only after the checks and conversions
            // above.
            this._beforeDatePickerTextBoxText = this.DatePickerTextBoxText;

            SetOkButtonEnabled();

        }

        /// <summary>
        /// 残り時間を計算して返却
        /// </summary>
        /// <returns></returns>
        private string GetRemainTimeText()
        {
            // The result stays the no-timer text unless a mode yields hours. The method also
            // writes TimeTextBoxText in date mode, so callers that set that property afterwards
            // overwrite it.
            string returnConvertedDateText = UtilClass.GetResourcesString("BatteryTimerNoTimerSetting");
            int limitHours = 0;
            DateTime limitDate = UtilClass.GetNowDateTime();
            string padding = string.Empty;

            if (this.TimeSpecifyIsChecked)
            {
                if (int.TryParse(this.TimeTextBoxText, out limitHours))
                {
                    if (limitHours > 0)
                    {
                        // Adds two spaces for each digit short of five. For example, 48 has two
                        // digits, so the loop runs three times and puts six spaces in front; 17520
                        // gets none.
                        for (int i = 0; i < (5 - limitHours.ToString().Length); i++)
                        {
                            padding += "  ";
                        }

                        limitDate = UtilClass.ConvertLimitHoursToDate(limitHours);
                        returnConvertedDateText = padding + limitHours.ToString() + UtilClass.GetResourcesString("BatteryTimerHours")
                            + "(" + UtilClass.FormatDate(limitDate) + ")";
                    }
                }
            }
            else if (this.DateSpecifyIsChecked)
            {
                limitDate = this.DatePickerTextBoxText;
                // One hour is added to the converted date. For example, a conversion of 23 shows
                // 24 hours in the text and in the box.
                limitHours = UtilClass.ConvertLimitDateToHours(limitDate) + 1;
                // At 23 o'clock, a date that converts to 0 gives 1 here. The box is then cleared
                // and the no-timer text returned, and this return also skips the lock check below.
                if (UtilClass.GetNowDateTime().Hour.Equals(23) && limitHours.Equals(1))
                {
                    this.TimeTextBoxText = string.Empty;
                    return returnConvertedDateText;
                }
                else
                {
                    for (int i = 0; i < (5 - limitHours.ToString().Length); i++)
                    {
                        padding += "  ";
                    }

                    returnConvertedDateText = padding + limitHours.ToString() + UtilClass.GetResourcesString("BatteryTimerHours")
                        + "(" + UtilClass.FormatDate(limitDate) + ")";
                    this.TimeTextBoxText = limitHours.ToString();
                }
            }

            // チェックボックスが解除の場合にはロック無しの表示に執行可能変更
            if (_windowXaml.TimerCancelCheckBox.IsChecked.Value == false)
            {
                // limitHours stays 0 when no mode is checked, or when the hour text is empty,
                // unparseable or not positive. In that case, with the cancel box unchecked and the
                // lock property "20", the lock text replaces the no-timer text.
                if (this._singletonData.BatteryTimerLockPropertyProperty.Equals("20") && limitHours.Equals(0))
                {
                    returnConvertedDateText = UtilClass.GetResourcesString("BatteryTimerLock");
                }
            }
            return returnConvertedDateText;
        }

        /// <summary>
        /// 残り時間テキストボックスに終了日時を追加した表記を返却
        /// </summary>
        /// <returns></returns>
        private string GetLimitDateText(string remainTimeText)
        {
            string returnConvertedDateText = "";

            // Returns a space followed by everything from the last "(" onward. For example, "
            // 48 hours(formatted date)" gives " (formatted date)". Texts without a bracket, such
            // as the lock text, give an empty string.
            if (remainTimeText.Equals(UtilClass.GetResourcesString("BatteryTimerNoTimerSetting")) == false)
            {
                if (remainTimeText.IndexOf("(") > -1)
                {
                    returnConvertedDateText = " " + remainTimeText.Substring(remainTimeText.LastIndexOf("("));
                }
            }

            return returnConvertedDateText;
        }

        /// <summary>
        /// OKボタンのセットを制御
        /// </summary>
        private void SetOkButtonEnabled()
        {
            // 開始時点の残り時間と処理終了時点の処理が一致する場合にはOKボタンは非アクティブ（わたってごう不可）
            if (this._beforeRemainTimeValue == this.TimeTextBoxText)
            {
                // The first rule enables OK only when the text box differs from its value at
                // Loaded. For example, "24" then "24" disables it and "24" then "36" enables it.
                this._windowXaml.OKButton.IsEnabled = false;
                this._windowXaml.OKButton.IsDefault = false;
            }
            else
            {
                this._windowXaml.OKButton.IsEnabled = true;
                this._windowXaml.OKButton.IsDefault = true;
            }

            // 二回目以降でロックをかける済みにエラーをSTOPスイッチに引無しのメッセージを出ない用に修正
            if (this._singletonData.BatteryTimerLockPropertyProperty.Equals("20")
                && this._singletonData.BatteryTimerValueProperty.Equals("0"))
            {
                // With the lock property "20" and the timer value "0", the first rule is
                // overridden. OK is enabled when the cancel box is checked or any hours are
                // entered, even if they equal the starting text.
                if (_windowXaml.TimerCancelCheckBox.IsChecked.Value == true || TimeTextBoxText.Equals(string.Empty) == false)
                {
                    // OKボタンに活性する
                    this._windowXaml.OKButton.IsEnabled = true;
                    this._windowXaml.OKButton.IsDefault = true;
                }
                else
                {
                    // OKボタンを非活性にする
                    this._windowXaml.OKButton.IsEnabled = false;
                    this._windowXaml.OKButton.IsDefault = false;
                }
            }
        }
    }
}
