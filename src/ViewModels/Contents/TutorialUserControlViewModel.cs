/*
 * Drives a walk-through window shown as a tutorial user control, with three tutorial pages, an
 * admin page and a terms page (RiyoKiyaku). The navigation handlers first write the target page
 * into CurrentPage on the shared walk-through window view model from WindowClass. They then call
 * SetTutorialPage, which redraws the control passed in as the command parameter by swapping the
 * image, the explanation strings, the checked radio button and the visibility of the navigation
 * buttons. Skip flags saved in AppSaveDataModel decide whether Skip or Exit is offered, and
 * whether Next on Tutorial3 sets CurrentPage to the terms page or the admin page. The admin
 * command hides the walk-through window and opens either a settings dialog or a masked-input
 * dialog; OK or Cancel in that dialog closes it and shows the window again on the admin page.
 */
using FennoNia.Models;
using FennoNia.Util;
using FennoNia.Views;
using FennoNia.Views.Contents;

using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace FennoNia.ViewModels.Contents
{
    /// <summary>
    /// The control arrives as the command parameter, and each handler that redraws a page casts
    /// that parameter to TutorialUserControl, so any other non-null object throws
    /// InvalidCastException.
    /// </summary>
    class TutorialUserControlViewModel : BindableBase
    {
        TutorialUserControl _ucXaml;

        /// <summary>
        /// Kept between ExecuteAdminCommand and MaskInputEvent so the dialog opened in one can be
        /// closed in the other; it stays null until the masked-input branch of ExecuteAdminCommand
        /// has run.
        /// </summary>
        MaskInputDialog _maskInputDialogXaml;

        /// <summary>
        /// Kept between ExecuteAdminCommand and OnOffDialogEvent for the same reason; it is only
        /// assigned in the password-verified branch.
        /// </summary>
        ForAdminSettingDialogWindow _onOffWindow;

        /// <summary>
        /// Holds the BitmapImage last loaded by SetTutorialPage; each page change replaces it with
        /// a new instance built from the page's image URI.
        /// </summary>
        private BitmapImage _image;

        // ボタンイベント用 DelegateCommand
        public DelegateCommand<object> LoadedCommand { get; }
        public DelegateCommand<object> TutorialPrevCommand { get; private set; }
        public DelegateCommand<object> TutorialNextCommand { get; private set; }
        public DelegateCommand<object> NextAgreementCommand { get; private set; }
        public DelegateCommand<object> BackCommand { get; private set; }
        public DelegateCommand<object> NextCommand { get; private set; }
        public DelegateCommand ExitCommand { get; private set; }
        public DelegateCommand AdminCommand { get; private set; }
        public DelegateCommand<object> SkipCommand { get; private set; }
        public DelegateCommand<object> KiyakuCommand { get; private set; }

        /// <summary>
        /// Re-reads the singleton instance on each access instead of caching it in a field.
        /// </summary>
        private AppSaveDataModel _appSaveData => AppSaveDataModel.Instance;

        /// <summary>
        /// Read only for IsMpuAdmin on the Tutorial3 page.
        /// </summary>
        private SingletonDataModel _singletonData => SingletonDataModel.Instance;

        /// <summary>
        /// Null when Application.Current is not an App; the admin handlers dereference it with !
        /// and would then throw NullReferenceException.
        /// </summary>
        private App? _app = System.Windows.Application.Current as App;

        private string _title = "";

        /// <summary>
        /// このタブのタイトル
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // SetProperty raises PropertyChanged for Title only when the new string differs
                // from the stored one.
                SetProperty(ref _title, value);

            }
        }


        /// <summary>
        ///  チュートリアル説明用のデータ
        /// </summary>
        private Dictionary<string, List<string>> _tutorialData = new();

        /// <summary>
        /// None of the commands is given a CanExecute delegate, so all of them stay enabled.
        /// </summary>
        public TutorialUserControlViewModel(IRegionManager regionManager)
        {
            this.LoadedCommand = new DelegateCommand<object>(this.OnLoaded);
            this.TutorialPrevCommand = new DelegateCommand<object>(this.ExecuteTutorialPrevCommand);
            this.TutorialNextCommand = new DelegateCommand<object>(this.ExecuteTutorialNextCommand);
            // BackCommand and NextCommand reuse the arrow handlers, so the text buttons and the
            // arrow buttons navigate in exactly the same way.
            this.BackCommand = new DelegateCommand<object>(this.ExecuteTutorialPrevCommand);
            this.NextCommand = new DelegateCommand<object>(this.ExecuteTutorialNextCommand);
            this.NextAgreementCommand = new DelegateCommand<object>(this.ExecuteNextAgreementCommand);
            this.ExitCommand = new DelegateCommand(this.ExecuteExitCommand);
            this.AdminCommand = new DelegateCommand(this.ExecuteAdminCommand);
            this.SkipCommand = new DelegateCommand<object>(this.ExecuteSkipCommand);
            this.KiyakuCommand = new DelegateCommand<object>(this.ExecuteKiyakuCommand);

        }

        /// <summary>
        /// Runs when the control loads, with the control as its parameter, and picks the starting
        /// page from the IsBackForRiyoKiyaku flag on the walk-through view model.
        /// </summary>
        public void OnLoaded(object x)
        {
            _ucXaml = (TutorialUserControl)x;
            TutorialUserControl uc = (TutorialUserControl)x;

            var windowViewModel = WindowClass.GetWalkThroughViewModel();

            // The admin radio button stays collapsed from here on; SetTutorialPage may check it
            // but never makes it visible.
            uc.AdminRadioButton.Visibility = Visibility.Collapsed;
            // 設定から来た場合、管理者画面の"戻る"で設定に戻る
            if (windowViewModel.IsBackForRiyoKiyaku == true)
            {
                // チュートリアルページ更新
                windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.Tutorial3;
                // Arriving from settings lands on Tutorial3, and the flag is cleared afterwards so
                // the next load starts at Tutorial1 again.
                SetTutorialPage(uc, WalkThroughWindowViewModel.WalkThroughPageType.Tutorial3);
                // フラグを戻す
                windowViewModel.IsBackForRiyoKiyaku = false;
            }
            else
            {
                // チュートリアルページ更新
                windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.Tutorial1;
                SetTutorialPage(uc, WalkThroughWindowViewModel.WalkThroughPageType.Tutorial1);
            }

        }

        //スキップボタン
        public void ExecuteSkipCommand(object x)
        {
            //スキップ1をスキップ済みに変更
            _appSaveData.IsSkipTutorialProperty = true;

            // The skip is persisted before moving on; together with the terms flag, it later makes
            // SetTutorialPage show Exit instead of Skip.
            var windowViewModel = WindowClass.GetWalkThroughViewModel();
            // チュートリアルページ更新
            windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.RiyoKiyaku;
            TutorialUserControl uc = (TutorialUserControl)x;
            SetTutorialPage(uc, WalkThroughWindowViewModel.WalkThroughPageType.RiyoKiyaku);
        }

        //スキップ(利用規約チェック)ボタン
        public void ExecuteKiyakuCommand(object x)
        {
            //スキップ1をスキップ済みに変更
            _appSaveData.IsSkipTutorialProperty = true;

            // Behaves like the skip handler: it marks the tutorial as skipped and goes straight to
            // the terms page.
            var windowViewModel = WindowClass.GetWalkThroughViewModel();

            //利用規約はスキップせず、表示へ遷移
            windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.RiyoKiyaku;
            TutorialUserControl uc = (TutorialUserControl)x;
            SetTutorialPage(uc, WalkThroughWindowViewModel.WalkThroughPageType.RiyoKiyaku);
        }

        /// <summary>
        /// 閉じるボタンを押下時
        /// </summary>
        public void ExecuteExitCommand()
        {
            // The window itself is not touched here; only IsClose on its view model is set.
            var windowViewModel = WindowClass.GetWalkThroughViewModel();
            windowViewModel.IsClose = true;
        }

        /// <summary>
        /// 管理者画面へボタンを押下時
        /// </summary>
        public void ExecuteAdminCommand()
        {
            // CurrentPage is set to Admin before a dialog opens, and both dialog handlers set it
            // to Admin again on return.
            var windowViewModel = WindowClass.GetWalkThroughViewModel();
            // チュートリアルページ更新
            windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.Admin;
            var thisWindow = WindowClass.GetWalkThroughView();
            // The walk-through window stays hidden while either dialog is open, and it is shown
            // again only by MaskInputEvent or OnOffDialogEvent.
            thisWindow.Hide();
            Window? dialogWindow = null;
            // IsPasswordVerified selects the dialog: the settings dialog when the password has
            // already been verified, otherwise the masked-input dialog.
            if (WindowClass.IsPasswordVerified)
            {// パスワード照合済みであれば；
                // 管理者設定通知ダイアログ(saved)
                // dialogWindow is passed by ref and is read after the call as the window to keep
                // and show.
                ForAdminSettingDialogWindowViewModel? onOffViewModel = this._app!.GetViewModelAndWindow<ForAdminSettingDialogWindowViewModel>(new ForAdminSettingDialogWindowViewModel(), ref dialogWindow, "OnOffDialogMain");
                // The cast assumes the helper created a ForAdminSettingDialogWindow; any other
                // window type throws InvalidCastException.
                _onOffWindow = (ForAdminSettingDialogWindow)dialogWindow;
                onOffViewModel!.TitleText = UtilClass.GetResourcesString("OnOffDialogAdmin001Title");
                onOffViewModel!.ExplainText = UtilClass.GetResourcesString("OnOffDialogAdmin001Explain");
                // Cancel and OK are routed to the same handler, so either button closes the dialog
                // and returns to the admin page.
                onOffViewModel!.CancelEvent += new ForAdminSettingDialogWindowViewModel.CancelEventHandler(OnOffDialogEvent);
                onOffViewModel!.OKEvent += new ForAdminSettingDialogWindowViewModel.OKEventHandler(OnOffDialogEvent);
                this._app!.ShowDialogWindow(dialogWindow);
            }
            else
            {
                // マスク入力ダイアログ
                MaskInputDialogWindowViewModel? maskInputViewModel = this._app!.GetViewModelAndWindow<MaskInputDialogWindowViewModel>(new MaskInputDialogWindowViewModel(), ref dialogWindow, "MaskInputDialogMain");
                // Stored so MaskInputEvent can close this exact window later.
                _maskInputDialogXaml = (MaskInputDialog)dialogWindow;
                maskInputViewModel!.TitleText = UtilClass.GetResourcesString("MaskInputDialog001Title");
                maskInputViewModel!.ExplainText = UtilClass.GetResourcesString("MaskInputDialog001Explain");
                maskInputViewModel!.ErrorText = string.Empty;
                // Both buttons share MaskInputEvent, and that handler does not inspect the sender
                // view model, so the entered text is not read here.
                maskInputViewModel!.CancelEvent += new MaskInputDialogWindowViewModel.CancelEventHandler(MaskInputEvent);
                maskInputViewModel!.OKEvent += new MaskInputDialogWindowViewModel.OKEventHandler(MaskInputEvent);
                this._app!.ShowDialogWindow(dialogWindow);
            }
        }

        /// <summary>
        /// マスク入力ダイアログ設定
        /// ボタンを押下した処理
        /// <param name="sender"> 受け渡されたViewModel</param>
        /// </summary>
        public void MaskInputEvent(object sender)
        {
            // Precondition: the masked-input branch of ExecuteAdminCommand must have stored the
            // window first, otherwise _maskInputDialogXaml is null and this line throws.
            _maskInputDialogXaml.Close();
            var windowViewModel = WindowClass.GetWalkThroughViewModel();
            // チュートリアルページ更新
            windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.Admin;
            var thisWindow = WindowClass.GetWalkThroughView();
            // Reverses the Hide in ExecuteAdminCommand; the page is not redrawn here, only
            // CurrentPage is set.
            thisWindow.Show();
        }

        /// <summary>
        /// カウント通知オン
        /// オフダイアログ設定
        /// ボタンを押下した処理
        /// <param name="sender"> 受け渡されたViewModel</param>
        /// </summary>
        public void OnOffDialogEvent(object sender)
        {
            // Same steps as MaskInputEvent, but for the settings dialog; it requires _onOffWindow
            // to have been set by the verified branch of ExecuteAdminCommand.
            _onOffWindow.Close();
            var windowViewModel = WindowClass.GetWalkThroughViewModel();
            // チュートリアルページ更新
            windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.Admin;
            var thisWindow = WindowClass.GetWalkThroughView();
            thisWindow.Show();
        }

        /// <summary>
        /// [←]ボタン処理
        /// </summary>
        /// <param name="x"> チュートリアルUserControl </param>
        private void ExecuteTutorialPrevCommand(object x)
        {

            
            // A null parameter does nothing: there is no page change and no redraw.
            if (x == null) return;

            var pageTypeValue = GetCurrentPage();
            var windowViewModel = WindowClass.GetWalkThroughViewModel();
            // Each case moves CurrentPage one step back along Tutorial1, Tutorial2, Tutorial3,
            // Admin, RiyoKiyaku; on Tutorial1 no case matches, so CurrentPage stays unchanged.
            switch (pageTypeValue)
            {
                case WalkThroughWindowViewModel.WalkThroughPageType.Tutorial2:
                    // チュートリアルページ更新
                    windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.Tutorial1;
                    break;
                case WalkThroughWindowViewModel.WalkThroughPageType.Tutorial3:
                    // チュートリアルページ更新
                    windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.Tutorial2;
                    break;
                case WalkThroughWindowViewModel.WalkThroughPageType.Admin:
                    // チュートリアルページ更新
                    windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.Tutorial3;
                    break;
                case WalkThroughWindowViewModel.WalkThroughPageType.RiyoKiyaku:
                    // チュートリアルページ更新
                    windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.Admin;
                    break;

            }

            // チュートリアルページ表示更新
            TutorialUserControl uc = (TutorialUserControl)x;
            // The page drawn is the enum value read before the switch minus one, not CurrentPage,
            // so it matches the switch only when these members are declared consecutively in that
            // order; with that order, RiyoKiyaku minus one draws Admin.
            SetTutorialPage(uc, pageTypeValue - 1);

        }

        /// <summary>
        /// [➡]ボタン処理
        /// </summary>
        /// <param name="x"> チュートリアルUserControl </param>
        private void ExecuteTutorialNextCommand(object x)
        {
            // A null parameter does nothing here either.
            if (x == null) return;

            var pageTypeValue = GetCurrentPage();
            var windowViewModel = WindowClass.GetWalkThroughViewModel();
            switch (pageTypeValue)
            {
                case WalkThroughWindowViewModel.WalkThroughPageType.Tutorial1:
                    // チュートリアルページ更新
                    windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.Tutorial2;
                    break;
                case WalkThroughWindowViewModel.WalkThroughPageType.Tutorial2:
                    // チュートリアルページ更新
                    windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.Tutorial3;
                    break;
                case WalkThroughWindowViewModel.WalkThroughPageType.Tutorial3:
                    // From Tutorial3, CurrentPage goes to the terms page while either skip flag is
                    // still false, and to Admin only when both flags are set; for example,
                    // tutorial skipped but terms not skipped gives RiyoKiyaku.
                    if (_appSaveData.IsSkipTutorialProperty == false || _appSaveData.IsSkipRiyokiyakuProperty == false)
                    {
                        // チュートリアルページ更新
                        windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.RiyoKiyaku;
                    }
                    else
                    {
                        // チュートリアルページ更新
                        windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.Admin;
                    }
                    break;
                case WalkThroughWindowViewModel.WalkThroughPageType.Admin:
                    // チュートリアルページ更新
                    windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.RiyoKiyaku;
                    break;
            }

            // チュートリアルページ表示更新
            TutorialUserControl uc = (TutorialUserControl)x;
            // The redraw uses the value read before the switch plus one, not CurrentPage as just
            // set, so it depends on the enum order in the same way as the back handler.
            SetTutorialPage(uc, pageTypeValue + 1);

        }

        /// <summary>
        /// [同意して進む]ボタン処理
        /// </summary>
        /// 
        private void ExecuteNextAgreementCommand(object x)
        {

            // チュートリアルページ表示更新
            TutorialUserControl uc = (TutorialUserControl)x;
            // Sets and draws the terms page directly from whatever page is current; the skip flags
            // are not changed here.
            var windowViewModel = WindowClass.GetWalkThroughViewModel();

            // チュートリアルページ更新
            windowViewModel.CurrentPage = WalkThroughWindowViewModel.WalkThroughPageType.RiyoKiyaku;
            SetTutorialPage(uc, WalkThroughWindowViewModel.WalkThroughPageType.RiyoKiyaku);
        }


        /// <summary>
        /// 現在のページを取得
        /// </summary>
        /// <returns> 現在のページ </returns>
        private WalkThroughWindowViewModel.WalkThroughPageType GetCurrentPage()
        {
            // Reads CurrentPage fresh from the window view model on each call, so it reflects
            // changes made by any handler.
            var windowViewModel = WindowClass.GetWalkThroughViewModel();
            return windowViewModel.CurrentPage;
        }

        /// <summary>
        /// チュートリアル表示更新
        /// </summary>
        /// <param name="uc"> チュートリアルUserControl </param>
        /// <param name="PageId"> チュートリアルページの列挙値 </param>
        /// 
        private void SetTutorialPage(TutorialUserControl uc, WalkThroughWindowViewModel.WalkThroughPageType PageId)
        {
            // The five page cases replace the image, set both explanation texts and check one
            // radio button, with button visibility set per page; any other value is only written
            // to the console.
            switch (PageId)
            {
                case WalkThroughWindowViewModel.WalkThroughPageType.Tutorial1:
                    // 表示画像変更
                    _image = new BitmapImage(new Uri(DefineClass.ResourcesImageUrlBase + "img_walkthrough_1.png"));
                    uc.TutorialImage.Source = _image;
                    // The first page hides both back controls, since no page lies before it.
                    uc.TutorialPrevButton.Visibility = Visibility.Collapsed;
                    uc.TutorialNextButton.Visibility = Visibility.Visible;
                    uc.BackButton.Visibility = Visibility.Collapsed;
                    uc.NextButton.Visibility = Visibility.Visible;
                    // The margin is zero on the first page, where BackButton is collapsed; the
                    // second page uses a left margin of 10 while BackButton is visible.
                    uc.NextButton.Margin = new Thickness(0, 0, 0, 0);
                    uc.KiyakuButton.Visibility = Visibility.Collapsed;
                    uc.AdminButton.Visibility = Visibility.Collapsed;
                    // Exit replaces Skip only once both the tutorial and the terms are marked
                    // skipped; otherwise Skip is shown and Exit is collapsed.
                    if (_appSaveData.IsSkipTutorialProperty == true && _appSaveData.IsSkipRiyokiyakuProperty == true)
                    {
                        uc.SkipButton.Visibility = Visibility.Collapsed;
                        uc.ExitButton.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        uc.SkipButton.Visibility = Visibility.Visible;
                        uc.ExitButton.Visibility = Visibility.Collapsed;
                    }


                    uc.FirstRadioButton.IsChecked = true;
                    uc.TutorialExplain01.Text = UtilClass.GetResourcesString("WalkThrough01_Explain01");
                    uc.TutorialExplain02.Text = UtilClass.GetResourcesString("WalkThrough01_Explain02");

                    break;
                case WalkThroughWindowViewModel.WalkThroughPageType.Tutorial2:
                    // 表示画像変更
                    _image = new BitmapImage(new Uri(DefineClass.ResourcesImageUrlBase + "img_walkthrough_2.png"));
                    uc.TutorialImage.Source = _image;
                    uc.TutorialPrevButton.Visibility = Visibility.Visible;
                    uc.TutorialNextButton.Visibility = Visibility.Visible;
                    uc.BackButton.Visibility = Visibility.Visible;
                    uc.NextButton.Visibility = Visibility.Visible;
                    uc.NextButton.Margin = new Thickness(10, 0, 0, 0);
                    uc.KiyakuButton.Visibility = Visibility.Collapsed;
                    uc.AdminButton.Visibility = Visibility.Collapsed;
                    if (_appSaveData.IsSkipTutorialProperty == true && _appSaveData.IsSkipRiyokiyakuProperty == true)
                    {
                        // Hidden, unlike Collapsed on the first page, keeps the Skip button's
                        // layout space on this page.
                        uc.SkipButton.Visibility = Visibility.Hidden;
                        uc.ExitButton.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        uc.SkipButton.Visibility = Visibility.Visible;
                        uc.ExitButton.Visibility = Visibility.Collapsed;
                    }

                    uc.MiddleRadioButton.IsChecked = true;
                    uc.TutorialExplain01.Text = UtilClass.GetResourcesString("WalkThrough02_Explain01");
                    uc.TutorialExplain02.Text = UtilClass.GetResourcesString("WalkThrough02_Explain02");
                    break;
                // The last tutorial page collapses both forward controls and the admin button
                // before the skip check below.
                case WalkThroughWindowViewModel.WalkThroughPageType.Tutorial3:
                    // 表示画像変更
                    _image = new BitmapImage(new Uri(DefineClass.ResourcesImageUrlBase + "img_walkthrough_3.png"));
                    uc.TutorialImage.Source = _image;
                    uc.TutorialPrevButton.Visibility = Visibility.Visible;
                    uc.TutorialNextButton.Visibility = Visibility.Collapsed;
                    uc.BackButton.Visibility = Visibility.Visible;
                    uc.NextButton.Visibility = Visibility.Collapsed;
                    uc.AdminButton.Visibility = Visibility.Collapsed;

                    // With both flags set, the forward controls end collapsed here; with either
                    // flag false, the terms (Kiyaku) button is shown while Skip and Exit are
                    // collapsed.
                    if (_appSaveData.IsSkipTutorialProperty == true && _appSaveData.IsSkipRiyokiyakuProperty == true)
                    {
                        // The Kiyaku, Skip and Exit buttons are set only when IsMpuAdmin is false;
                        // otherwise they keep the state left by the previous page.
                        if (!_singletonData.IsMpuAdmin)
                        {
                            uc.TutorialNextButton.Visibility = Visibility.Visible;
                            uc.NextButton.Visibility = Visibility.Visible;
                            uc.KiyakuButton.Visibility = Visibility.Collapsed;
                            uc.SkipButton.Visibility = Visibility.Collapsed;
                            uc.ExitButton.Visibility = Visibility.Visible;
                        }

                        uc.TutorialNextButton.Visibility = Visibility.Collapsed;
                        uc.NextButton.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        uc.KiyakuButton.Visibility = Visibility.Visible;
                        uc.SkipButton.Visibility = Visibility.Collapsed;
                        uc.ExitButton.Visibility = Visibility.Collapsed;
                    }

                    uc.LastRadioButton.IsChecked = true;
                    uc.TutorialExplain01.Text = UtilClass.GetResourcesString("WalkThrough03_Explain01");
                    uc.TutorialExplain02.Text = UtilClass.GetResourcesString("WalkThrough03_Explain02");
                    break;
                // The admin page offers both the admin button and Exit, and hides Skip and the
                // terms button.
                case WalkThroughWindowViewModel.WalkThroughPageType.Admin:
                    // 表示画像変更
                    _image = new BitmapImage(new Uri(DefineClass.ResourcesImageUrlBase + "img_walkthrough_4.png"));
                    uc.TutorialImage.Source = _image;
                    uc.TutorialPrevButton.Visibility = Visibility.Visible;
                    uc.TutorialNextButton.Visibility = Visibility.Collapsed;
                    uc.BackButton.Visibility = Visibility.Visible;
                    uc.NextButton.Visibility = Visibility.Collapsed;
                    uc.KiyakuButton.Visibility = Visibility.Collapsed;
                    uc.SkipButton.Visibility = Visibility.Collapsed;
                    uc.AdminButton.Visibility = Visibility.Visible;
                    uc.ExitButton.Visibility = Visibility.Visible;
                    uc.AdminRadioButton.IsChecked = true;
                    uc.TutorialExplain01.Text = UtilClass.GetResourcesString("WalkThrough04_Explain01");
                    uc.TutorialExplain02.Text = UtilClass.GetResourcesString("WalkThrough04_Explain02");
                    break;
                // The terms page reuses the first tutorial image, blanks both explanation texts
                // and collapses every navigation button except the two back controls.
                case WalkThroughWindowViewModel.WalkThroughPageType.RiyoKiyaku:
                    // 表示画像変更
                    _image = new BitmapImage(new Uri(DefineClass.ResourcesImageUrlBase + "img_walkthrough_1.png"));
                    uc.TutorialImage.Source = _image;
                    uc.TutorialPrevButton.Visibility = Visibility.Visible;
                    uc.TutorialNextButton.Visibility = Visibility.Collapsed;
                    uc.BackButton.Visibility = Visibility.Visible;
                    uc.NextButton.Visibility = Visibility.Collapsed;
                    uc.KiyakuButton.Visibility = Visibility.Collapsed;
                    uc.SkipButton.Visibility = Visibility.Collapsed;
                    uc.AdminButton.Visibility = Visibility.Collapsed;
                    uc.ExitButton.Visibility = Visibility.Collapsed;
                    // Keeps the admin radio button checked, as on the admin page, so the page
                    // indicator does not move for the terms page.
                    uc.AdminRadioButton.IsChecked = true;

                    uc.TutorialExplain01.Text = string.Empty;
                    uc.TutorialExplain02.Text = string.Empty;
                    break;
                default:
                    // Unknown page values are only logged, and the control keeps its previous
                    // content.
                    Console.WriteLine($"Measured value is {PageId}.");
                    break;
            }
        }
    }
}
