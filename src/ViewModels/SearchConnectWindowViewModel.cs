using Prism.Commands;
using Prism.Mvvm;
using System.Windows;

namespace FennoNia.ViewModels
{
    /// <summary>
    /// 接続説明画面のバインディングモデルクラスです。
    /// </summary>
    public class SearchConnectWindowViewModel : BindableBase
    {
        public event CloseEventHandler CloseEvent;
        public delegate void CloseEventHandler(object sender);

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

        public SearchConnectWindowViewModel()
        {
            CloseCommand = new DelegateCommand<object>(ExecuteCloseCommand);
        }

        /// <summary>
        /// x must be the dialog Window, and a null parameter does nothing. The event is raised
        /// before the window closes, and every opener attaches a handler first.
        /// </summary>
        private void ExecuteCloseCommand(object x)
        {
            if (x == null) return;
            CloseEvent(this);
            Window window = (Window)x;
            SystemCommands.CloseWindow(window);
        }
    }
}
