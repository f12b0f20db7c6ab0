/*
 * Shows tutorial or terms content in the "WalkThroughContentRegion" region of a walkthrough
 * window, using Prism region navigation. The constructor registers TutorialUserControl as the
 * region's view and wires the three commands. When LoadedCommand runs with the window, the window
 * is stored and CurrentPage is set to InitialPage, and that setter runs PageChanged. PageChanged
 * needs the stored window, so InitialPage must be set before load and CurrentPage must not be set
 * before it. Setting IsClose to true raises CloseEvent and then closes the stored window.
 */
using System.Runtime.CompilerServices;
using FennoNia.Views;
using Prism.Regions;
using Prism.Mvvm;
using Prism.Commands;
using System.Windows;
using System.ComponentModel.Design;
using FennoNia.Views.Contents;
using FennoNia.Models;

namespace FennoNia.ViewModels
{
    public class WalkThroughWindowViewModel : BindableBase
    {
        /// <summary>
        /// Set only in OnLoaded. PageChanged and ExecuteCloseCommand dereference it with the
        /// null-forgiving operator, so they throw if they run before load.
        /// </summary>
        private WalkThroughWindow? _windowXaml;

        /// <summary>
        /// ExecuteCloseCommand raises this without a null check, so a subscriber must be attached
        /// before IsClose becomes true.
        /// </summary>
        public event CloseEventHandler? CloseEvent;
        public delegate void CloseEventHandler(object? sender);

        //AppData
        private AppSaveDataModel _appSaveData => AppSaveDataModel.Instance;


        //ウォークスルーのページ種別
        public enum WalkThroughPageType
        {
            Tutorial1 = 1,
            Tutorial2 = 2,
            Tutorial3 = 3,
            Admin = 4,
            RiyoKiyaku = 5
        }
        public IRegionManager MainRegionManager { get; }

        /// <summary>タイトル文字列。</summary>
        private string _title = "";
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value);
            }
        }

        /// <summary>ウィンドウが表示されたときの初期ページ。</summary>
        private WalkThroughPageType _InitialPage = WalkThroughPageType.Tutorial1;
        /// <summary>
        /// Has no change notification and is read only in OnLoaded, so changing it after load does
        /// not change the shown page.
        /// </summary>
        public WalkThroughPageType InitialPage
        {
            get
            {
                return _InitialPage;
            }
            set
            {
                _InitialPage = value;
            }

        }

        /// <summary>現在表示しているページ。</summary>
        private WalkThroughPageType _currentPage = WalkThroughPageType.Tutorial1;
        public WalkThroughPageType CurrentPage
        {
            get
            {
                return _currentPage;
            }
            set
            {
                SetProperty(ref _currentPage, value);
                // This runs on every assignment, even when SetProperty finds the value unchanged.
                // For example, setting Tutorial3 twice with IsBackForRiyoKiyaku true navigates
                // twice.
                PageChanged();
            }
        }

        private bool _IsClose = false;
        public bool IsClose
        {
            get { return _IsClose; }
            set
            {
                _IsClose = value;
                // Setting false also calls this, but it returns at once; only true closes the
                // window.
                ExecuteCloseCommand();
            }
        }

        private bool _IsBackForRiyoKiyaku = false;

        /// <summary>規約からチュートリアルに戻るとき、trueにする。</summary>
        public bool IsBackForRiyoKiyaku
        {
            get { return _IsBackForRiyoKiyaku; }
            set { _IsBackForRiyoKiyaku = value; }
        }

        /// <summary>実行するコマンド。</summary>
        public DelegateCommand<object> LoadedCommand { get; }

        public DelegateCommand<string> NavigateCommand { get; private set; }

        public DelegateCommand CloseCommand { get; private set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="regionManager">画面遷移を行うRegionManager。</param>
        public WalkThroughWindowViewModel(IRegionManager regionManager)
        {
            MainRegionManager = regionManager;

            //チュートリアルユーザーコントロールを配置
            MainRegionManager.RegisterViewWithRegion(
                    regionName: "WalkThroughContentRegion",
                    viewType: typeof(TutorialUserControl));


            LoadedCommand = new DelegateCommand<object>(OnLoaded);
            NavigateCommand = new DelegateCommand<string>(Navigate);
            // Shares ExecuteCloseCommand, so the command does nothing unless IsClose is already
            // true.
            CloseCommand = new DelegateCommand(ExecuteCloseCommand);

        }

        /// <summary>
        /// 画面遷移を行う。
        /// </summary>
        /// <param name="navigatePath"></param>
        private void Navigate(string navigatePath)
        {
            // A null path is ignored, so no navigation happens.
            if (navigatePath != null)
                this.MainRegionManager.RequestNavigate("WalkThroughContentRegion", navigatePath);
        }

        /// <summary>
        /// ウインドウが初期化された時に実行する。
        /// </summary>
        /// <param name="x"></param>
        public void OnLoaded(object x)
        {
            //Windowを取得
            _windowXaml = (WalkThroughWindow)x;

            // Assigning through the setter makes PageChanged handle the first page. For example,
            // an InitialPage of RiyoKiyaku shows KiyakuUserControl straight away.
            CurrentPage = InitialPage;
        }

        /// <summary>
        /// ウインドウを閉じる時の後処理。
        /// </summary>
        private void ExecuteCloseCommand()
        {
            //閉じるボタンを押されたらIsCloseがtrue
            if(IsClose == false) return;

            //親画面に戻る
            CloseEvent!(this);

            //表示しているこの画面を閉じる
            _windowXaml!.Close();
        }

        /// <summary>
        /// 表示するコンテンツを変更する。
        /// </summary>
        private void PageChanged()
        {
            // The title is cleared on every page change, whichever page is chosen.
            _windowXaml!.Title = string.Empty;

            switch (_currentPage)
            {
                // Only when IsBackForRiyoKiyaku is true does this go back to TutorialUserControl;
                // otherwise the region content is left as it is.
                case WalkThroughPageType.Tutorial3:
                    //遷移後のページによって処理分け
                    //規約から戻る時は、TutorialUserControlに戻る。
                    if (IsBackForRiyoKiyaku)
                        MainRegionManager.RequestNavigate("WalkThroughContentRegion", "TutorialUserControl");

                    break;

                case WalkThroughPageType.RiyoKiyaku:
                    MainRegionManager.RequestNavigate("WalkThroughContentRegion", "KiyakuUserControl");
                    break;
                // Tutorial1, Tutorial2 and Admin leave the region content unchanged here.
                default:
                    break;
            }
        }
    }
}
