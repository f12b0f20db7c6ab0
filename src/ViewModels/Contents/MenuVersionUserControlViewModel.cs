/*
 * Supplies the app title and version text for the version menu view. Both strings are built once,
 * in field initializers, when the view model is created. LoadedCommand stores the view control,
 * and WalkThroughCloseEvent hides the main overlay.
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
public class MenuVersionUserControlViewModel : BindableBase
{
    private MenuVersionUserControl _ucXaml;
    private SingletonDataModel _singletonData => SingletonDataModel.Instance;
    public DelegateCommand<object> LoadedCommand { get; }

    private App _app = System.Windows.Application.Current as App;
    #region プロパティー
    /// <summary>
    /// タイトル
    /// </summary>
    private string _versionInfoTitle = UtilClass.GetResourcesString("MenuRiyoKiyakuAppLabel");
    public string VersionInfoTitle
    {
        get { return _versionInfoTitle; }
        set { SetProperty(ref _versionInfoTitle, value); }
    }
    /// <summary>
    /// バーション
    /// </summary>
    private string _versionInfoVersion = UtilClass.GetResourcesString("MenuRiyoKiyakuVersionLabel") + UtilClass.GetAppVersion();
    /// <summary>
    /// Joins the version label resource and UtilClass.GetAppVersion into one string. It is computed
    /// once, so it does not change later unless the setter is called.
    /// </summary>
    public string VersionInfoVersion
    {
        get { return _versionInfoVersion; }
        set { SetProperty(ref _versionInfoVersion, value); }
    }

    #endregion プロパティー

    public MenuVersionUserControlViewModel()
    {
        LoadedCommand = new DelegateCommand<object>(Loaded);
    }

    /// <summary>
    /// 画面が初期表示されたタイミングで発生
    /// </summary>
    public void Loaded(object x)
    {
        // Throws InvalidCastException if the parameter passed is not a MenuVersionUserControl.
        _ucXaml = (MenuVersionUserControl)x;
    }
    /// <summary>
    /// 説明画面が閉じられたらオーバーレイ非表示
    /// </summary>
    public void WalkThroughCloseEvent(object sender)
    {
        // Passing false hides the semi-transparent overlay that dialogs turn on before they are
        // shown.
        WindowClass.SetMainOverlayVisibility(false);
    }
}
