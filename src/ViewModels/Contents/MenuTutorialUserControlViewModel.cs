/*
 * Opens the walkthrough dialog from the tutorial menu. StartCommand creates a
 * WalkThroughWindowViewModel that has its own RegionManager and gets the view model and its window
 * through App. It subscribes to the close event, turns the main overlay on and shows the dialog.
 * When the walkthrough closes, the overlay is hidden again.
 */
using FennoNia.Util;
using FennoNia.Views;
using FennoNia.Views.Contents;
using FennoNia.Models;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows;

namespace FennoNia.ViewModels.Contents;
public class MenuTutorialUserControlViewModel : BindableBase
{
    private MenuTutorialUserControl _ucXaml;
    private SingletonDataModel _singletonData => SingletonDataModel.Instance;
    public DelegateCommand<object> LoadedCommand { get; }
    public DelegateCommand StartCommand { get; private set; }

    private App _app = System.Windows.Application.Current as App;

    public MenuTutorialUserControlViewModel()
    {
        LoadedCommand = new DelegateCommand<object>(Loaded);
        StartCommand = new DelegateCommand(ExecuteStartCommand);

    }

    /// <summary>
    /// 画面が初期表示されたタイミングで発生
    /// </summary>
    public void Loaded(object x)
    {
        // A direct cast, so it fails if the command parameter is not the tutorial control.
        _ucXaml = (MenuTutorialUserControl)x;
    }

    /// <summary>
    /// 開始ボタンをクリックしたら実行されます
    /// </summary>
    private void ExecuteStartCommand()
    {
        // A new RegionManager is created on every start, so regions registered for this
        // walkthrough belong to this instance only.
        RegionManager regionManager = new RegionManager();
        Window? window = null;
        var walkThroughVm = _app.GetViewModelAndWindow(new WalkThroughWindowViewModel(regionManager), ref window, "WalkThroughMain");
        // Subscribed before the dialog is shown, so closing it turns the overlay back off.
        walkThroughVm.CloseEvent += WalkThroughCloseEvent;
        //画面の一番表に表示するウィンドウの背景半透明
        WindowClass.SetMainOverlayVisibility(true);
        //説明画面を表示 
        _app.ShowDialogWindow(window);
    }

    /// <summary>
    /// 説明画面が閉じられたらオーバーレイ非表示
    /// </summary>
    public void WalkThroughCloseEvent(object sender)
    {
        WindowClass.SetMainOverlayVisibility(false);
    }
}
