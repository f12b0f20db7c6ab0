/*
 * Holds the title, explanation and error text for the admin screen's mask input dialog and turns
 * its OK and Cancel buttons into OKEvent and CancelEvent, passing this view model as sender. The
 * view model does no validation and closes nothing, so the opener sets the texts, attaches both
 * events and decides in the handler what OK means.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace FennoNia.ViewModels
{
    /// <summary>
    /// 管理者画面のマスク入力ダイアログのバインディングモデルクラスです。
    /// どちらのイベントも、ハンドラ側でダイアログを閉じます。
    /// </summary>
    public class MaskInputDialogWindowViewModel : BindableBase
    {
        public event CancelEventHandler CancelEvent;
        public delegate void CancelEventHandler(object sender);

        /// <summary>
        /// Like CancelEvent, raised directly, so the opener must attach it before the dialog is
        /// shown.
        /// </summary>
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

        /// <summary>
        /// Starts empty and changes only when the opener assigns it; nothing here sets it or stops
        /// OK while it holds a message.
        /// </summary>
        private string _ErrorText = "";
        public string ErrorText
        {
            get
            {
                return _ErrorText;
            }
            set
            {
                SetProperty(ref _ErrorText, value);
            }
        }

        public DelegateCommand OkCommand { private set; get; }
        public DelegateCommand CancelCommand { private set; get; }

        public MaskInputDialogWindowViewModel()
        {
            // Both commands are parameterless and always executable, so OK stays enabled whatever
            // ErrorText holds.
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
