using Prism.Mvvm;

namespace FennoNia.ViewModels
{
    /// <summary>
    /// 設定モード バッテリPIN設定画面のバインディングモデルクラスです。
    /// </summary>
    public class SettingModeBatteryPinSettingWindowViewModel : BindableBase
    {
    }
}
