using Prism.Mvvm;

namespace FennoNia.ViewModels.Contents
{
    /// <summary>
    /// 盗難防止機能画面のバインディングモデルクラスです。
    /// </summary>
    public class TheftDeterrenceUserControlViewModel : BindableBase
    {
    }
}
