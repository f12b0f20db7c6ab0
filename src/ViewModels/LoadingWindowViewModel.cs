using Prism.Commands;
using Prism.Mvvm;

namespace FennoNia.ViewModels
{
    /// <summary>
    /// 接続中のロード画面のバインディングモデルクラスです。
    /// </summary>
    public class LoadingWindowViewModel : BindableBase
    {
        public event CancelEventHandler CancelEvent;
        public delegate void CancelEventHandler(object sender);

        /// <summary>
        /// 進捗値
        /// </summary>
        private int _ProgressValue = 0;
        public int ProgressValue
        {
            get
            {
                return _ProgressValue;
            }
            set
            {
                SetProperty(ref _ProgressValue, value);
            }
        }

        /// <summary>
        /// キャンセルされたかどうか
        /// </summary>
        private bool _IsCancel = false;
        public bool IsCancel
        {
            get
            {
                return _IsCancel;
            }
            set
            {
                SetProperty(ref _IsCancel, value);
            }
        }

        public DelegateCommand<object> CancelCommand { private set; get; }

        public LoadingWindowViewModel()
        {
            CancelCommand = new DelegateCommand<object>(ExecuteCancelCommand);
        }

        /// <summary>
        /// x must be the loading Window, and a null parameter does nothing. The window is closed by
        /// the CancelEvent handler.
        /// </summary>
        private void ExecuteCancelCommand(object x)
        {
            if (x == null) return;
            IsCancel = true;
            CancelEvent(this);
        }
    }
}
