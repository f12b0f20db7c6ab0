/*
 * Starts the WPF application on Prism with Unity and provides helpers that create and show its
 * windows. The constructor hooks three unhandled-exception sources, loads a Japanese or English
 * resource dictionary based on the current culture, and fills a map from view-model types to
 * window types. The startup handler uses a named mutex to turn away a second running instance.
 * RegisterTypes registers the navigation pairs and then launches the splash, which shows the main
 * window after a fixed wait. CreateView, GetViewModelAndWindow and the Show methods then find or
 * build a window for a view model and show it with an owner set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using FennoNia.Models;
using FennoNia.Util;
using FennoNia.ViewModels;
using FennoNia.ViewModels.Contents;
using FennoNia.Views;
using FennoNia.Views.Contents;
using Prism.Ioc;
using Prism.Unity;
using WalkThroughWindow = FennoNia.Views.WalkThroughWindow;

namespace FennoNia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Assigned and closed only inside SplashFormAsync.
        /// </summary>
        private SplashWindow _splashWindow;
        /// <summary>
        /// Expression-bodied, so every read returns AppSaveDataModel.Instance and the constructor
        /// writes the language straight into that shared instance.
        /// </summary>
        private AppSaveDataModel _appSaveData => AppSaveDataModel.Instance;

        /// <summary>
        /// Keyed by the runtime type of a view model, so a derived view model not listed here is
        /// not found. Dictionary.Add throws on a duplicate key, so each view-model type can be
        /// added only once.
        /// </summary>
        private Dictionary<Type,Type> ViewModels { get; set; }
        /// <summary>
        /// 多重起動防止用のMutex
        /// </summary>
        private Mutex mutex = new Mutex(false, "FennoNia");

        public App()
        {
            // Together these cover exceptions on the UI dispatcher, on any thread of the app
            // domain, and from faulted tasks whose exceptions were never observed.
            this.DispatcherUnhandledException += OnDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            TaskScheduler.UnobservedTaskException += OnTaskSchedulerUnobservedTaskException;

            //文化設定
            string cultureName = CultureInfo.CurrentCulture.Name;
            OutputLogsModel.DebugLog("言語設定 : " + cultureName);
            ResourceDictionary languageDictionary = new ResourceDictionary();
            // Equals is an exact, case-sensitive match. A culture named just "ja" or any other
            // name falls through to English.
            if (cultureName.Equals("ja-JP"))
            {
                _appSaveData.LanguageProperty = "Japanese";
                // ja-JP カルチャーでのリソース ディクショナリブランクアドレスを使用
                languageDictionary.Source =
                    new Uri(
                        "pack://application:,,,/FennoNia;component/Properties/Languages/JaDictionary.xaml");
            }
            else
            {
                _appSaveData.LanguageProperty = "English";
                languageDictionary.Source =
                    new Uri(
                        "pack://application:,,,/FennoNia;component/Properties/Languages/EnDictionary.xaml");
            }

            // Only windows opened through CreateView or GetViewModelAndWindow need an entry here;
            // splash and user controls are reached through Prism navigation instead.
            this.ViewModels = new Dictionary<Type, Type>();
            this.ViewModels.Add(typeof(WalkThroughWindowViewModel), typeof(WalkThroughWindow));
            this.ViewModels.Add(typeof(ComPortWindowViewModel), typeof(ComPortWindow));
            this.ViewModels.Add(typeof(LoadingWindowViewModel), typeof(LoadingWindow));
            this.ViewModels.Add(typeof(AlertDialogWindowViewModel), typeof(AlertDialogWindow));
            this.ViewModels.Add(typeof(MaskInputDialogWindowViewModel), typeof(MaskInputDialog));
            this.ViewModels.Add(typeof(ForAdminSettingDialogWindowViewModel), typeof(ForAdminSettingDialogWindow));
            this.ViewModels.Add(typeof(SearchConnectWindowViewModel), typeof(SearchConnectWindow));
            this.ViewModels.Add(typeof(ProgressbarDialogWindowViewModel), typeof(ProgressbarDialogWindow));
            this.ViewModels.Add(typeof(TheftDeterrenceBatteryTimerWindowViewModel), typeof(TheftDeterrenceBatteryTimerWindow));
            this.ViewModels.Add(typeof(TheftDeterrencePinInputWindowViewModel), typeof(TheftDeterrencePinInputWindow));
            this.ViewModels.Add(typeof(TheftDeterrencePinSettingWindowViewModel), typeof(TheftDeterrencePinSettingWindow));
            this.ViewModels.Add(typeof(SettingModePinSettingWindowViewModel), typeof(SettingModePinSettingWindow));
            this.ViewModels.Add(typeof(SettingModeBatteryPinSettingWindowViewModel), typeof(SettingModeBatteryPinSettingWindow));
            this.ViewModels.Add(typeof(SettingModeBatteryTimerWindowViewModel), typeof(SettingModeBatteryTimerWindow));
            this.ViewModels.Add(typeof(ConfirmationDialogWindowViewModel), typeof(ConfirmationDialogWindow));


            // InitializeComponent loads the resources from App.xaml first, and the language
            // dictionary is appended to MergedDictionaries only after that.
            InitializeComponent();
            Current.Resources.MergedDictionaries.Add(languageDictionary);
        }

        /// <summary>
        /// UIスレッドのUnhandledException
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Exception exception = e.Exception;

            // A Yes answer sets Handled so the dispatcher keeps running. A No answer ends the
            // process at once with exit code 1, skipping normal WPF shutdown.
            if (ConfirmUnhandledException(exception, ""))
            {
                e.Handled = true;
            }
            else
            {
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// FireAndForget sourceのException
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // e.Exception is an AggregateException, and InnerException is its first inner
            // exception. Only that one is logged and shown.
            Exception exception = e.Exception.InnerException;

            if (ConfirmUnhandledException(exception, ""))
            {
                // SetObserved marks the task exception as handled so it is not escalated further.
                e.SetObserved();
            }
            else
            {
                Environment.Exit(1);
            }
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The cast yields null when the thrown object is not an Exception, and that null is
            // passed to the log. This path offers no choice: log, show an OK box, exit with code
            // 1.
            Exception exception = (e.ExceptionObject) as Exception;
            string errorMessageContents = UtilClass.GetResourcesString("ErrorCodeAppUnexpectedError");

            //例外ログを出力する
            OutputLogsModel.ExceptionLog(exception);
            MessageBox.Show(errorMessageContents, "", MessageBoxButton.OK, MessageBoxImage.Error);
            Environment.Exit(1);
        }

        /// <summary>
        /// 継続するか確認する
        /// true:継続する
        /// false:強制終了する
        /// </summary>
        /// <param name="e"></param>
        /// <param name="sourceName">foreachなどの警告を無視する用添え字</param>
        /// <returns></returns>
        private bool ConfirmUnhandledException(Exception e, string sourceName)
        {
            // The prompt text is the error resource string, a newline, then the continue question
            // resource string.
            string errorMessageContents = UtilClass.GetResourcesString("ErrorCodeAppUnexpectedError") +  Environment.NewLine + UtilClass.GetResourcesString("ErrorCodeAppUnexpectedErrorContinue");

            //例外ログを出力する
            OutputLogsModel.ExceptionLog(e);

            MessageBoxResult result = MessageBox.Show(
                errorMessageContents, "",
                MessageBoxButton.YesNo,
                MessageBoxImage.Exclamation);


            // Returns true only when Yes is clicked; any other result means the caller terminates
            // the process.
            return result == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Every instance builds the mutex under the same name "FennoNia". WaitOne(0, false) tries
        /// to take it without waiting. A true result means this process now owns it and startup
        /// simply continues.
        /// </summary>
        private void FennoNia_Startup(object sender, StartupEventArgs e)
        {
            //多重起動チェック
            if (mutex.WaitOne(0, false))
            {
                // OKの場合の処理

                return;
            }

            //NGの場合の処理
            MessageBox.Show(UtilClass.GetResourcesString("ErrorCodeAppDoubleInstance"), "", MessageBoxButton.OK, MessageBoxImage.Information);
            // When another instance holds the mutex, this process shows the message, releases its
            // handle, clears the field and requests shutdown.
            mutex.Close();
            mutex = null;
            Shutdown();
        }

        /// <summary>
        /// Prism calls this before CreateShell. After the registrations, it starts the splash with
        /// a fire-and-forget call to SplashFormAsync.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // 画面の遷移処理
            containerRegistry.RegisterForNavigation<SplashWindow, SplashWindowViewModel>();
            // Each RegisterForNavigation call pairs a view with its view model so Prism can
            // resolve it by name during navigation.
            containerRegistry.RegisterForNavigation<BlankUserControl, BlankUserControlViewModel>();
            containerRegistry.RegisterForNavigation<DisconnectedUserControl, DisconnectedUserControlViewModel>();
            containerRegistry.RegisterForNavigation<TheftDeterrenceUserControl, TheftDeterrenceUserControlViewModel>();
            containerRegistry.RegisterForNavigation<HistoryUserControl, HistoryUserControlViewModel>();
            containerRegistry.RegisterForNavigation<MemoUserControl, MemoUserControlViewModel>();
            containerRegistry.RegisterForNavigation<SettingModelUserControl, SettingModelUserControlViewModel>();
            containerRegistry.RegisterForNavigation<MenuTutorialUserControl, MenuTutorialUserControlViewModel>();
            containerRegistry.RegisterForNavigation<MenuKiyakuUserControl, MenuKiyakuUserControlViewModel>();
            containerRegistry.RegisterForNavigation<MenuErrorListUserControl, MenuErrorListUserControlViewModel>();
            containerRegistry.RegisterForNavigation<MenuVersionUserControl, MenuVersionUserControlViewModel>();
            containerRegistry.RegisterForNavigation<TutorialUserControl, TutorialUserControlViewModel>();
            containerRegistry.RegisterForNavigation<KiyakuUserControl, KiyakuUserControlViewModel>();
            // ポップアップの遷移処理
            containerRegistry.RegisterForNavigation<WalkThroughWindow, WalkThroughWindowViewModel>();
            // These pop-up pairs repeat the window entries in the ViewModels map, plus the pairs
            // registered here for Prism navigation.
            containerRegistry.RegisterForNavigation<SearchConnectWindow, SearchConnectWindowViewModel>();
            containerRegistry.RegisterForNavigation<ComPortWindow, ComPortWindowViewModel>();
            containerRegistry.RegisterForNavigation<AlertDialogWindow, AlertDialogWindowViewModel>();
            containerRegistry.RegisterForNavigation<MaskInputDialog, MaskInputDialogWindowViewModel>();
            containerRegistry.RegisterForNavigation<ForAdminSettingDialogWindow, ForAdminSettingDialogWindowViewModel>();
            containerRegistry.RegisterForNavigation<TheftDeterrenceBatteryTimerWindow, TheftDeterrenceBatteryTimerWindowViewModel>();
            containerRegistry.RegisterForNavigation<TheftDeterrencePinInputWindow, TheftDeterrencePinInputWindowViewModel>();
            containerRegistry.RegisterForNavigation<TheftDeterrencePinSettingWindow, TheftDeterrencePinSettingWindowViewModel>();
            containerRegistry.RegisterForNavigation<SettingModePinSettingWindow, SettingModePinSettingWindowViewModel>();
            containerRegistry.RegisterForNavigation<SettingModeBatteryPinSettingWindow, SettingModeBatteryPinSettingWindowViewModel >();
            containerRegistry.RegisterForNavigation<SettingModeBatteryTimerWindow, SettingModeBatteryTimerWindowViewModel>();
            containerRegistry.RegisterForNavigation<ConfirmationDialogWindow, ConfirmationDialogWindowViewModel>();
            containerRegistry.RegisterForNavigation<LoadingWindow, LoadingWindowViewModel>();
            containerRegistry.RegisterForNavigation<ProgressbarDialogWindow, ProgressbarDialogWindowViewModel>();

            //Splash画面の表示
            SplashFormAsync();
        }

        /// <summary>
        /// Returns the main window resolved from the container, which builds it and its
        /// dependencies.
        /// </summary>
        protected override Window CreateShell()
        {
            // メイン画面の表示
            return Container.Resolve<MainWindow>();
        }

        /// <summary>
        /// Declared async void, so the caller does not wait and exceptions after the await are
        /// raised on the dispatcher. The sleep runs on a pool thread, which keeps the splash
        /// responsive. The code after the await resumes on the UI thread, where the main window
        /// from WindowClass.GetMainView is shown before the splash closes.
        /// </summary>
        private async void SplashFormAsync()
        {
            _splashWindow = new SplashWindow();
            //ビューを画面の中央に配置する
            _splashWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            _splashWindow.Show();

            // The length of the splash wait comes entirely from DefineClass.SplashWaitTime.
            await Task.Run(() => Thread.Sleep(DefineClass.SplashWaitTime));
            MainWindow main = WindowClass.GetMainView();
            main.Show();
            _splashWindow.Close();
        }

        /// <summary>
        /// Looks up the window type for the view model's runtime type, creates it with its
        /// parameterless constructor and sets DataContext. Returns null when the type is not mapped
        /// or the created object is not a Window. A null view model throws when GetType is called.
        /// </summary>
        public Window CreateView<T>(T viewModel)
        {
            if (ViewModels.ContainsKey(viewModel.GetType()))
            {
                Type        type = ViewModels[viewModel.GetType()];
                Window window = Activator.CreateInstance(type) as Window;
                if (window != null) window.DataContext = viewModel;

                return window;
            }

            return null;
        }

        /// <summary>
        /// リソース上で設定したViewのインスタンスを取得
        /// ※グローバル変数なのでstatic化できない為、Get。Windowインスタンスを外で使う場合は引数でWindowを指定しているので
        /// 親のインスタンスを渡してあげる必要がある
        /// </summary>
        /// <param name="vm">親のViewModel</param>
        /// <param name="window"></param>
        /// <param name="windowXamlName">Viewのタイトルバー横の表記(Tabの名前)と同じにしており名前で判断してる</param>
        public T GetViewModelAndWindow<T>(T vm, ref Window window,string windowXamlName)
        {
            // Stays default(T), which is null for reference types, and the ref window stays
            // unchanged unless a window with the requested Name is found or created.
            T resultPage = default(T);

            //viewModels
            if (ViewModels.ContainsKey(vm.GetType()))
            {
                Type type       = ViewModels[vm.GetType()];
                // Reuses an open window whose Name matches, or else creates a new window from the
                // map.
                Window getWindow = GetWindow<T>(windowXamlName, vm);

                if (getWindow != null)
                {
                    // An already open window gets its DataContext replaced by vm as well.
                    getWindow.DataContext = vm;

                    // A freshly created window qualifies only if the Name set in its XAML equals
                    // windowXamlName; otherwise the method returns default even though DataContext
                    // was set.
                    if (windowXamlName == getWindow.Name)
                    {
                        resultPage = (T) getWindow.DataContext;
                        window     = getWindow;
                        return resultPage;
                    }
                }
            }

            return resultPage;
        }

        //画面を返す
        private Window GetWindow<T>(string windowXamlName, T vm)
        {
            Window getWindow = null;
            // Scans every open window of the application. If several share the name, the last one
            // in the collection is used.
            foreach (Window window in Current.Windows)
            {
                //getWindowに設定
                if (windowXamlName == window.Name)
                {
                    getWindow = window;
                }
            }

            //nullならtypeを作って返す
            if (getWindow == null) getWindow = CreateView(vm);

            return getWindow;
        }

        /// <summary>
        /// ShowDialog blocks until the window closes. The main window is set as the owner, so the
        /// dialog stays in front of it.
        /// </summary>
        public void ShowDialogWindow(Window window)
        {
            if (window != null)
            {
                window.Owner = Current.MainWindow;
                window.Activate();
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Show returns immediately. As an owned window it stays above the main window and
        /// minimizes along with it.
        /// </summary>
        public void ShowWindow(Window window)
        {
            if (window != null)
            {
                // 実行中のApplicationのメインWindowを、実行対象WindowのOwnerとする
                window.Owner = Current.MainWindow;
                //windowをアクティベートしてから
                window.Activate();
                //Show
                window.Show();
                
            }
        }

        /// <summary>
        /// Does nothing when either argument is null. Otherwise it shows the window modally over
        /// the given owner and blocks until it closes.
        /// </summary>
        public void ShowDialogSetOwnerWindow(Window window, Window owner)
        {
            if (window != null && owner!=null)
            {
                // 指定したWindowを、実行対象WindowのOwnerとする
                window.Owner = owner;
                //windowをアクティベートしてから
                window.Activate();
                //ShowDialog
                window.ShowDialog();
                
            }
        }
    }
}
