// Stand-in for Prism's Commands namespace.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action execute;

        public DelegateCommand(Action executeMethod) => execute = executeMethod;

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute();
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public DelegateCommand(Action<T> executeMethod) => execute = executeMethod;

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// Null gives default(T) here, while Prism refuses a non-nullable value type T at
        /// construction.
        /// </summary>
        public void Execute(object parameter) => execute(parameter == null ? default : (T)parameter);
    }
}
