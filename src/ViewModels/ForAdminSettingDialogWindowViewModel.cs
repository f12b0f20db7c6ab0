/*
 * Holds the title and explanation text for an admin-setting notice dialog and turns its OK and
 * Cancel buttons into OKEvent and CancelEvent, each passing this view model as sender. It neither
 * closes the window nor keeps a result, so the opener sets both texts, attaches both events and
 * acts on whichever one fires.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace FennoNia.ViewModels
{
    /// <summary>
    /// 管理者設定通知ダイアログのバインディングモデルクラスです。
    /// どちらのイベントも、ハンドラ側でダイアログを閉じます。
    /// </summary>
    public class ForAdminSettingDialogWindowViewModel : BindableBase
    {
        /// <summary>
        /// Raised with no null check, so a handler must be attached before either button can be
        /// pressed.
        /// </summary>
        public event CancelEventHandler CancelEvent;
        public delegate void CancelEventHandler(object sender);

        public event OKEventHandler OKEvent;
        public delegate void OKEventHandler(object sender);

        private string _TitleText = "";
        public string TitleText
        {
            get
            {
                return _TitleText;
            }
            set
            {
                SetProperty(ref _TitleText, value);
            }
        }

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

        public DelegateCommand OkCommand { private set; get; }
        public DelegateCommand CancelCommand { private set; get; }

        public ForAdminSettingDialogWindowViewModel()
        {
            // Neither command has a can-execute test or a parameter, so the buttons are always
            // enabled and do not receive the Window.
            OkCommand = new DelegateCommand(ExecuteOkCommand);
            CancelCommand = new DelegateCommand(ExecuteCancelCommand);
        }

        private void ExecuteOkCommand()
        {
            OKEvent(this);
        }

        private void ExecuteCancelCommand()
        {
            CancelEvent(this);
        }
    }
}
