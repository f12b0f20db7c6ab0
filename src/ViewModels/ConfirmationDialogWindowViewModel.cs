/*
 * Backs a yes/no confirmation dialog. The view binds TitleText and ExplainText. Close runs the
 * cancel path and OK runs the confirm path. Each path first closes the window passed as the
 * command parameter and only then raises CancelEvent or OKEvent, so subscribers react after the
 * dialog has closed.
 */
using Prism.Commands;
using Prism.Mvvm;
using System.Windows;

namespace FennoNia.ViewModels
{
    public class ConfirmationDialogWindowViewModel : BindableBase
    {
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

        public DelegateCommand<object> CloseCommand { private set; get; }
        public DelegateCommand<object> OkCommand { private set; get; }

        public ConfirmationDialogWindowViewModel()
        {
            // Close and OK map to separate handlers, so callers can tell the two outcomes apart.
            CloseCommand = new DelegateCommand<object>(ExecuteCancelCommand);
            OkCommand = new DelegateCommand<object>(ExecuteOkCommand);
        }

        private void ExecuteCancelCommand(object x)
        {
            // A null parameter skips both closing the window and raising the event.
            if (x == null) return;
            Window window = (Window)x;
            window.Close();
            CancelEvent(this);
        }

        private void ExecuteOkCommand(object x)
        {
            if (x == null) return;
            Window window = (Window)x;
            window.Close();
            OKEvent(this);
        }
    }
}
