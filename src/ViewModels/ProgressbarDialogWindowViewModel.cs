/*
 * Backs a progress dialog that the opener updates as work runs, setting the title, explanation and
 * ProgressValue. CloseCommand receives the dialog Window as its parameter. It marks IsCancel,
 * notifies any CancelEvent handler and then closes the window itself, so afterwards the opener can
 * read IsCancel to tell a user close apart.
 */
using Prism.Commands;
using Prism.Mvvm;
using System.Windows;

namespace FennoNia.ViewModels
{
    /// <summary>
    /// 進捗ダイアログのバインディングモデルクラスです。
    /// </summary>
    public class ProgressbarDialogWindowViewModel : BindableBase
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

        /// <summary>
        /// 進捗値
        /// </summary>
        private int _ProgressValue = 0;
        /// <summary>
        /// Not clamped here; whatever range the bound progress bar uses decides how a value outside
        /// it is shown.
        /// </summary>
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
        /// <summary>
        /// Set true only by CloseCommand and never reset in this class, so a view model reused for
        /// a second dialog still reports the first cancel.
        /// </summary>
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

        public DelegateCommand<object> CloseCommand { private set; get; }

        public ProgressbarDialogWindowViewModel()
        {
            CloseCommand = new DelegateCommand<object>(ExecuteCloseCommand);
        }

        /// <summary>
        /// x must be the dialog Window, and a null parameter does nothing. Not every opener
        /// handles CancelEvent.
        /// </summary>
        private void ExecuteCloseCommand(object x)
        {
            if (x == null) return;
            // Set before the event is raised, so a CancelEvent handler already sees IsCancel as
            // true.
            IsCancel = true;
            CancelEvent?.Invoke(this);
            // The cast throws InvalidCastException if the command parameter is anything other than
            // a Window.
            Window window = (Window)x;
            SystemCommands.CloseWindow(window);
        }
    }
}
