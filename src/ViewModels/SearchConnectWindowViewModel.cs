using Prism.Mvvm;

namespace FennoNia.ViewModels
{
    /// <summary>
    /// 接続説明画面のバインディングモデルクラスです。
    /// </summary>
    public class SearchConnectWindowViewModel : BindableBase
    {
        private string _ExplainText = "";
        public string ExplainText
        {
            get
            {
                return _ExplainText;
            }
            set
            {
                SetProperty(ref _ExplainText, value);
            }
        }
    }
}
