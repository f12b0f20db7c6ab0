/*
 * Keeps app-wide UI state in static flags and finds windows by their Name among the application's
 * open windows. Dialogs follow one pattern: get a view model and window from the App, set the
 * texts, turn the main window's overlay on, then show. The overlay is turned off when a dialog
 * closes, is cancelled or finishes. A reload runs ShowProgressbarDialog, then ProceedProgressbar
 * calls, then CloseProgressbarDialog, all sharing the dialog and view model held in static fields.
 * Device writes go through WriteAndShowResultAsync, which re-reads data through the main view
 * model before reporting a result.
 */
using FennoNia.Models;
using FennoNia.ViewModels;
using FennoNia.Views;
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace FennoNia.Util
{
    internal class WindowClass
    {
        /// <summary>
        /// Cleared by SetReloadButtonIsEnabled(true); CloseProgressbarDialog closes the reload
        /// dialog and overlay only while this is true.
        /// </summary>
        private static bool _IsReloadingInProgress = false;
        /// <summary>
        /// Starts true and is set back to true by every CloseProgressbarDialog call.
        /// </summary>
        private static bool _needNavigateChange = true;
        private static bool _IsPasswordVerified = false;
        private static bool _IsAdministrator = false;
        /// <summary>
        /// Shared by the reload dialog methods and replaced on each ShowProgressbarDialog call.
        /// </summary>
        private static ProgressbarDialogWindow _progressbarDialogXaml;
        private static ProgressbarDialogWindowViewModel _progressbarVm;

        /// <summary>
        ///     再読込み処理待ち中かどうかのフラグプロパティ
        /// </summary>
        public static bool IsReloadingInProgress
        {
            get { return _IsReloadingInProgress; }
            set { _IsReloadingInProgress = value; }
        }

        /// <summary>
        ///     画面遷移の変更が必要かどうかのフラグプロパティ
        /// </summary>
        public static bool NeedNavigateChange
        {
            get { return _needNavigateChange; }
            set { _needNavigateChange = value; }
        }

        public static bool IsPasswordVerified
        {
            get { return _IsPasswordVerified; }
            set { _IsPasswordVerified = value; }
        }

        public static bool IsAdministrator
        {
            get { return _IsAdministrator; }
            set { _IsAdministrator = value; }
        }

        /// <summary>
        ///     使用するポートを取得する。
        /// </summary>
        /// <param name="PortNo">使用中のポート番号</param>
        /// <returns>使用ポート</returns>
        public static string GetPort(string PortNo)
        {
            // PortNo is only tested for being empty. When it is empty, the first listed port is
            // taken; otherwise the saved port is kept if still listed, else the first listed port.
            // No ports gives an empty string, and the listed names are stored in the shared data
            // model on every call.
            string result = string.Empty;

            // 接続されているポート番号リスト取得
            string[] ports = SerialPort.GetPortNames();

            // シングルトンにリストを格納
            SingletonDataModel.Instance.PortNameListProperty = ports;

            // 使用するポートが決まっていない場合
            if (string.IsNullOrEmpty(PortNo))
            {
                // ポートが存在する場合
                if (ports.Length >= 1)
                {
                    // リスト先頭のポートを採用する。
                    result = ports[0];
                }
            }
            // 使用するポートが決まっている場合
            else
            {
                // 取得したポートに設定済みのポートが含まれている場合
                if (ports.Contains(AppSaveDataModel.Instance.ComPortProperty))
                {
                    // 設定済みポートを採用
                    result = AppSaveDataModel.Instance.ComPortProperty;
                }
                else
                {
                    // ポートが存在する場合
                    if (ports.Length >= 1)
                    {
                        // リスト先頭のポートを採用する。
                        result = ports[0];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when no open window is named Main.
        /// </summary>
        public static MainWindowViewModel GetMainViewModel()
        {
            MainWindow mainXaml = null;
            MainWindowViewModel mainVm = null;

            foreach (Window window in Application.Current.Windows)
            {
                if ("Main".Equals(window.Name))
                {
                    mainXaml = (MainWindow)window;
                    mainVm = (MainWindowViewModel)mainXaml.DataContext;
                    break;
                }
            }
            return mainVm;
        }

        public static MainWindow GetMainView()
        {
            MainWindow mainXaml = null;

            foreach (Window window in Application.Current.Windows)
            {
                if ("Main".Equals(window.Name))
                {
                    mainXaml = (MainWindow)window;
                    break;
                }
            }
            return mainXaml;
        }

        public static WalkThroughWindowViewModel GetWalkThroughViewModel()
        {
            WalkThroughWindow mainXaml = null;
            WalkThroughWindowViewModel mainVm = null;

            foreach (Window window in Application.Current.Windows)
            {
                if ("WalkThroughMain".Equals(window.Name))
                {
                    mainXaml = (WalkThroughWindow)window;
                    mainVm = (WalkThroughWindowViewModel)mainXaml.DataContext;
                    break;
                }
            }
            return mainVm;
        }

        public static WalkThroughWindow GetWalkThroughView()
        {
            WalkThroughWindow mainXaml = null;

            foreach (Window window in Application.Current.Windows)
            {
                if ("WalkThroughMain".Equals(window.Name))
                {
                    mainXaml = (WalkThroughWindow)window;
                    break;
                }
            }
            return mainXaml;
        }

        public static TheftDeterrencePinSettingWindow GetTheftDeterrencePinSettingWindow()
        {
            TheftDeterrencePinSettingWindow mainXaml = null;

            foreach (Window window in Application.Current.Windows)
            {
                if ("TheftDeterrencePinSettingMain".Equals(window.Name))
                {
                    mainXaml = (TheftDeterrencePinSettingWindow)window;
                    break;
                }
            }
            return mainXaml;
        }

        /// <summary>
        /// Like the other lookups, returns null when no open window carries the expected Name.
        /// </summary>
        public static MaskInputDialogWindowViewModel GetMaskInputDialogViewModel()
        {
            MaskInputDialog mainXaml = null;
            MaskInputDialogWindowViewModel mainVm = null;

            foreach (Window window in Application.Current.Windows)
            {
                if ("MaskInputDialogMain".Equals(window.Name))
                {
                    mainXaml = (MaskInputDialog)window;
                    mainVm = (MaskInputDialogWindowViewModel)mainXaml.DataContext;
                    break;
                }
            }
            return mainVm;
        }

        /// <summary>
        /// メイン画面のオーバーレイ表示を設定する。
        /// </summary>
        /// <param name="IsVisible"></param>
        public static void SetMainOverlayVisibility(bool IsVisible)
        {
            var mainVm = GetMainViewModel();

            if (IsVisible)
            {
                mainVm.OverlayVisibility = Visibility.Visible;
            }
            else
            {
                // Hidden keeps the overlay's layout space, unlike Collapsed.
                mainVm.OverlayVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// メイン画面の再読込みボタンのEnableを設定する。
        /// </summary>
        /// <param name="IsEnabled"></param>
        public static void SetReloadButtonIsEnabled(bool IsEnabled)
        {
            var mainVm = GetMainViewModel();

            mainVm.IsReloadButtonEnabled = IsEnabled;
            // Enabling the button also ends the reload-in-progress state; disabling leaves that
            // flag as it is.
            if (IsEnabled)
            {
                IsReloadingInProgress = false;
            }
        }

        /// <summary>
        /// プログレスダイアログを表示する。
        /// </summary>
        public static void ShowProgressbarDialog()
        {
            // The previous dialog reference is dropped first, so only the newest reload dialog is
            // tracked. Its close button is hidden.
            _progressbarDialogXaml=null;
            Window window = null;
            App _app = Application.Current as App;
            _progressbarVm = _app.GetViewModelAndWindow<ProgressbarDialogWindowViewModel>(new ProgressbarDialogWindowViewModel(), ref window, "StatusMain");
            _progressbarDialogXaml = (Views.ProgressbarDialogWindow)window;
            _progressbarDialogXaml.DialogCloseButton.Visibility = Visibility.Hidden;
            _progressbarVm.TitleText = UtilClass.GetResourcesString("HistoryReLoadingTitle");
            _progressbarVm.ExplainText = UtilClass.GetResourcesString("HistoryReLoadingExplain");

            //メインの画面をオーバーレイ表示
            WindowClass.SetMainOverlayVisibility(true);
            _app.ShowWindow(window);
        }

        /// <summary>
        /// Calls made while no reload dialog is visible are ignored. Each normal call adds 10 while
        /// the value is below 100, and the end call sets it to 100, so eight calls from 0 reach 80.
        /// </summary>
        public static void ProceedProgressbar(bool isEndLoading)
        {
            // ダイアログが表示されていない場合は何もしない
            if ((_progressbarDialogXaml is null || !_progressbarDialogXaml.IsVisible) || _progressbarVm is null)
                return;

            // ロード終了なら進捗ゲージを最大にする
            if (isEndLoading)
            {
                _progressbarVm.ProgressValue = 100;
            }
            // 進捗ゲージを進める
            else if (_progressbarVm.ProgressValue < 100)
            {
                _progressbarVm.ProgressValue += 10;
            }
        }

        public static void CloseProgressbarDialog()
        {
            // The dialog and overlay are closed only while a reload is marked in progress. This
            // check must run before SetReloadButtonIsEnabled(true) below, which clears that flag.
            if (IsReloadingInProgress)
            {
                //プログレスダイアログが表示中なら閉じる
                if (_progressbarDialogXaml is not null && _progressbarDialogXaml.IsVisible)
                {
                    _progressbarDialogXaml.Close();
                }

                WindowClass.SetMainOverlayVisibility(false);

                //メイン画面を最前面に出す
                Application.Current.MainWindow.Activate();
            }
            WindowClass.SetReloadButtonIsEnabled(true);
            NeedNavigateChange = true;
        }

        /// <summary>
        /// ダイアログを表示し、閉じられるまで待ちます。
        /// ダイアログは閉じる前にOK・キャンセルのイベントを発生させ、PIN入力の間は自身を隠して再表示することがあるため、
        /// 結果は閉じた後に読み取ります。
        /// </summary>
        /// <param name="window">ダイアログ</param>
        /// <param name="isDialogOk">イベントで記録した結果(OKで閉じた場合true)</param>
        /// <returns>OKで閉じた場合true。キャンセル時はオーバーレイを解除する</returns>
        public static async Task<bool> ShowDialogAsync(Window window, Func<bool> isDialogOk)
        {
            App _app = Application.Current as App;
            TaskCompletionSource<bool> closed = new TaskCompletionSource<bool>();
            // Attached before the window is shown so the close is not missed; the Closed event
            // fires once, so the result is set once.
            window.Closed += (sender, e) => closed.SetResult(isDialogOk());

            //メインの画面をオーバーレイ表示
            SetMainOverlayVisibility(true);
            _app.ShowDialogWindow(window);

            bool isOk = await closed.Task;
            // After OK the overlay stays on, leaving its removal to the caller's next step.
            if (!isOk)
            {
                SetMainOverlayVisibility(false);
            }
            return isOk;
        }

        /// <summary>
        /// 進捗ダイアログを表示して機器に書き込み、読み直した値を確認して結果を表示します。
        /// </summary>
        /// <param name="write">書き込み処理</param>
        /// <param name="isWritten">読み直した値が書き込んだ値と一致するか</param>
        /// <param name="afterReadBack">読み直した後、結果を表示する前の画面更新</param>
        public static async Task WriteAndShowResultAsync(Func<Task<bool>> write, Func<bool> isWritten, Action afterReadBack)
        {
            Window window = null;
            App _app = Application.Current as App;
            // Progress reads 30 before the write, 60 before the re-read and 100 when both are
            // done.
            ProgressbarDialogWindowViewModel progressVm = _app.GetViewModelAndWindow<ProgressbarDialogWindowViewModel>(new ProgressbarDialogWindowViewModel(), ref window, "StatusMain");
            ProgressbarDialogWindow progressXaml = (ProgressbarDialogWindow)window;
            // 書き込み中は閉じられないようにする
            progressXaml.DialogCloseButton.Visibility = Visibility.Hidden;
            progressVm.TitleText = UtilClass.GetResourcesString("StatusDialog001Title");
            progressVm.ExplainText = UtilClass.GetResourcesString("StatusDialog001Explain");
            SetMainOverlayVisibility(true);
            _app.ShowWindow(window);

            progressVm.ProgressValue += 30;
            bool isWrite = await write();

            // 書き込んだ値を読み直す
            progressVm.ProgressValue += 30;
            // The re-read runs only after a successful write; a failed write skips it and counts
            // as not re-read.
            bool isReGetData = isWrite && await GetMainViewModel().ReGetDataAsync();

            progressVm.ProgressValue = 100;
            progressXaml.Close();
            // Runs after the progress dialog closes and before isWritten is evaluated.
            afterReadBack();

            // Success needs both a completed re-read and a matching value. Otherwise the failure
            // alert appears only when the main view model has no error code; with an error code
            // this method shows nothing more.
            if (isReGetData && isWritten())
            {
                ShowAlertDialog(UtilClass.GetResourcesString("CommonComplete"), UtilClass.GetResourcesString("AlertDialog008Explain"));
            }
            // エラーコードがある場合は、機器のエラーダイアログが表示中なので結果とする
            else if (GetMainViewModel().ErrorCode.Equals(string.Empty))
            {
                ShowAlertDialog(string.Empty, UtilClass.GetResourcesString("AlertDialog004Explain"));
            }
        }

        /// <summary>
        /// アラートダイアログを表示します。閉じるとオーバーレイを解除します。
        /// </summary>
        public static void ShowAlertDialog(string titleText, string explainText)
        {
            Window window = null;
            App _app = Application.Current as App;
            AlertDialogWindowViewModel alertVm = _app.GetViewModelAndWindow<AlertDialogWindowViewModel>(new AlertDialogWindowViewModel(), ref window, "AlertDialogMain");
            alertVm.TitleText = titleText;
            alertVm.ExplainText = explainText;
            // Cancelling the alert clears the overlay through AlertCancelEvent; the overlay is
            // switched on just before the dialog is shown.
            alertVm.CancelEvent += new AlertDialogWindowViewModel.CancelEventHandler(AlertCancelEvent);

            //メインの画面をオーバーレイ表示
            SetMainOverlayVisibility(true);
            _app.ShowDialogWindow(window);
        }

        /// <summary>
        /// アラートダイアログが閉じられたらオーバーレイ非表示
        /// </summary>
        private static void AlertCancelEvent(object sender)
        {
            SetMainOverlayVisibility(false);
        }
    }
}
