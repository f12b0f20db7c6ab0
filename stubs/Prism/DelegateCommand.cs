// Stand-in for Prism.Commands.DelegateCommand and DelegateCommand<T> (Prism is not served here):
// commands that run the view model's method, always executable.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;

        public DelegateCommand(Action execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// Handlers are ignored and CanExecute is always true, unlike Prism.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute();
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// Mismatched parameters become default here; Prism's cast throws instead.
        /// </summary>
        public void Execute(object parameter) => _execute(parameter is T value ? value : default);
    }
}
