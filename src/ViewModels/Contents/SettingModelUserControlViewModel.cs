using Prism.Mvvm;

namespace FennoNia.ViewModels.Contents
{
    /// <summary>
    /// 設定モード画面のバインディングモデルクラスです。
    /// </summary>
    public class SettingModelUserControlViewModel : BindableBase
    {
    }
}
