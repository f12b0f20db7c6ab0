/*
 * Backs a simple alert dialog. The view binds TitleText and ExplainText for display. The close and
 * OK buttons run the same handler, which raises CancelEvent and then closes the window passed in
 * as the command parameter.
 */
using Prism.Commands;
using Prism.Mvvm;
using System.Windows;

namespace FennoNia.ViewModels
{
    public class AlertDialogWindowViewModel : BindableBase
    {
        public event CancelEventHandler CancelEvent;
        public delegate void CancelEventHandler(object sender);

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

        public AlertDialogWindowViewModel()
        {
            // Closing and pressing OK are handled the same way, so subscribers see CancelEvent in
            // both cases.
            CloseCommand = new DelegateCommand<object>(ExecuteOkCommand);
            OkCommand = new DelegateCommand<object>(ExecuteOkCommand);
        }

        private void ExecuteOkCommand(object x)
        {
            // Without a window parameter the command does nothing: it neither raises the event nor
            // closes.
            if (x == null) return;
            CancelEvent(this);
            Window window = (Window)x;
            SystemCommands.CloseWindow(window);
        }
    }
}
