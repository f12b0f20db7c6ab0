/*
 * Supplies the localized error explanation texts that the error list menu view binds to. Each text
 * is read from the resource strings once, in its field initializer, when the view model is
 * created. Setters go through SetProperty, so a new value reaches the view by change notification.
 * The view passes itself to LoadedCommand, and the view model keeps that reference.
 * WalkThroughCloseEvent hides the main window overlay.
 */
using FennoNia.Util;
using FennoNia.Views;
using FennoNia.Views.Contents;
using FennoNia.Models;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System.Security.Cryptography.X509Certificates;
using System.Windows;

namespace FennoNia.ViewModels.Contents;
public class MenuErrorListUserControlViewModel : BindableBase
{
    /// <summary>
    /// Assigned only in Loaded, so it stays null until the view has run LoadedCommand.
    /// </summary>
    private MenuErrorListUserControl _ucXaml;
    /// <summary>
    /// Expression-bodied, so it reads SingletonDataModel.Instance on each access instead of holding
    /// its own copy of the reference.
    /// </summary>
    private SingletonDataModel _singletonData => SingletonDataModel.Instance;
    /// <summary>
    /// Bound by the view, which passes the control itself as the command parameter.
    /// </summary>
    public DelegateCommand<object> LoadedCommand { get; }

    /// <summary>
    /// Uses an "as" cast, so the field is null if the current Application is not an App.
    /// </summary>
    private App _app = System.Windows.Application.Current as App;
    #region プロパティー
    /// <summary>
    /// エラーリストタイトル表示
    /// </summary>
    private string _errorListExplain01 = UtilClass.GetResourcesString("ErrorListExplain_01");
    /// <summary>
    /// The resource lookup in the field initializer runs once per instance. A later change of
    /// resources does not update this text unless the setter is called with a new value.
    /// </summary>
    public string ErrorListExplain_01
    {
        get { return _errorListExplain01; }
        // SetProperty from Prism's BindableBase raises PropertyChanged only when the new value
        // differs from the stored one.
        set { SetProperty(ref _errorListExplain01, value); }
    }

    /// <summary>
    /// 手順説明作業が中断された
    /// </summary>
    private string _errorListExplain21 = UtilClass.GetResourcesString("ErrorListExplain_21");
    /// <summary>
    /// Each property reads the resource key that has the same name. The numbers are not contiguous,
    /// so showing another message takes a new field with its key and a matching property.
    /// </summary>
    public string ErrorListExplain_21
    {
        get { return _errorListExplain21; }
        set { SetProperty(ref _errorListExplain21, value); }
    }

    /// <summary>
    /// モデル機種が構内ネットワークに登録されていない。
    /// </summary>
    private string _errorListExplain31 = UtilClass.GetResourcesString("ErrorListExplain_31");
    public string ErrorListExplain_31
    {
        get { return _errorListExplain31; }
        set { SetProperty(ref _errorListExplain31, value); }
    }

    /// <summary>
    /// ファイルにモデル機種が見つからない。
    /// </summary>
    private string _errorListExplain32 = UtilClass.GetResourcesString("ErrorListExplain_32");
    public string ErrorListExplain_32
    {
        get { return _errorListExplain32; }
        set { SetProperty(ref _errorListExplain32, value); }
    }

    /// <summary>
    /// 入力した品番が見つからない
    /// </summary>
    private string _errorListExplain34 = UtilClass.GetResourcesString("ErrorListExplain_34");
    public string ErrorListExplain_34
    {
        get { return _errorListExplain34; }
        set { SetProperty(ref _errorListExplain34, value); }
    }


    /// <summary>
    /// StepInfoファイルが登録されていない
    /// </summary>
    private string _errorListExplain38 = UtilClass.GetResourcesString("ErrorListExplain_38");
    public string ErrorListExplain_38
    {
        get { return _errorListExplain38; }
        set { SetProperty(ref _errorListExplain38, value); }
    }

    /// <summary>
    /// 締付け機エラー、もしくは作動異常を検出。
    /// </summary>
    private string _errorListExplain40 = UtilClass.GetResourcesString("ErrorListExplain_40");
    public string ErrorListExplain_40
    {
        get { return _errorListExplain40; }
        set { SetProperty(ref _errorListExplain40, value); }
    }

    /// <summary>
    /// 締付けの状態が異常値の可能性あり。
    /// </summary>
    private string _errorListExplain41 = UtilClass.GetResourcesString("ErrorListExplain_41");
    public string ErrorListExplain_41
    {
        get { return _errorListExplain41; }
        set { SetProperty(ref _errorListExplain41, value); }
    }

    /// <summary>
    /// QR読取エラー。締付け検査機側エラー。
    /// </summary>
    private string _errorListExplain43 = UtilClass.GetResourcesString("ErrorListExplain_43");
    public string ErrorListExplain_43
    {
        get { return _errorListExplain43; }
        set { SetProperty(ref _errorListExplain43, value); }
    }


    /// <summary>
    /// 締付け機異常または図解機異常エラー。
    /// </summary>
    private string _errorListExplain44 = UtilClass.GetResourcesString("ErrorListExplain_44");
    public string ErrorListExplain_44
    {
        get { return _errorListExplain44; }
        set { SetProperty(ref _errorListExplain44, value); }
    }

    /// <summary>
    /// モデル情報コード入力待ちでタイムアウトした。
    /// </summary>
    private string _errorListExplain48 = UtilClass.GetResourcesString("ErrorListExplain_48");
    public string ErrorListExplain_48
    {
        get { return _errorListExplain48; }
        set { SetProperty(ref _errorListExplain48, value); }
    }

    /// <summary>
    /// コネクターの締付けを一時停止した。
    /// </summary>
    private string _errorListExplain50 = UtilClass.GetResourcesString("ErrorListExplain_50");
    public string ErrorListExplain_50
    {
        get { return _errorListExplain50; }
        set { SetProperty(ref _errorListExplain50, value); }
    }

    /// <summary>
    /// 締付け作業で異常が発生し作業を中断した。
    /// </summary>
    private string _errorListExplain51 = UtilClass.GetResourcesString("ErrorListExplain_51");
    public string ErrorListExplain_51
    {
        get { return _errorListExplain51; }
        set { SetProperty(ref _errorListExplain51, value); }
    }

    /// <summary>
    /// コネクターの締付けを一時停止した。
    /// </summary>
    private string _errorListExplain53 = UtilClass.GetResourcesString("ErrorListExplain_53");
    /// <summary>
    /// The text shown comes from the key ErrorListExplain_53 and not from the summary above.
    /// </summary>
    public string ErrorListExplain_53
    {
        get { return _errorListExplain53; }
        set { SetProperty(ref _errorListExplain53, value); }
    }

    /// <summary>
    /// トルク値処理エラー。
    /// </summary>
    private string _errorListExplain61 = UtilClass.GetResourcesString("ErrorListExplain_61");
    public string ErrorListExplain_61
    {
        get { return _errorListExplain61; }
        set { SetProperty(ref _errorListExplain61, value); }
    }

    #endregion プロパティー

    public MenuErrorListUserControlViewModel()
    {
        // No canExecute delegate is given, so the command can always run.
        LoadedCommand = new DelegateCommand<object>(Loaded);
    }

    /// <summary>
    /// 画面が初期表示されたタイミングで発生
    /// </summary>
    public void Loaded(object x)
    {
        // This is a direct cast, so it throws InvalidCastException if the binding passes anything
        // other than a MenuErrorListUserControl, such as event args.
        _ucXaml = (MenuErrorListUserControl)x;
    }

    /// <summary>
    /// 説明画面が閉じられたらオーバーレイ非表示
    /// </summary>
    public void WalkThroughCloseEvent(object sender)
    {
        // Passing false hides the semi-transparent overlay that the dialogs turn on with true
        // before they are shown.
        WindowClass.SetMainOverlayVisibility(false);
    }
}
