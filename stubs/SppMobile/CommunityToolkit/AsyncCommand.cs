// Stand-in for Xamarin.CommunityToolkit's AsyncCommand and AsyncCommand<T>
// (Xamarin.CommunityToolkit.ObjectModel), which no registry serves. The work is handed on to
// CommunityToolkit.Mvvm's AsyncRelayCommand; only the members Evritro.Mobile.SppMobile calls are here.
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    /// <summary>
    /// Asynchronous command. Like the toolkit's, it allows overlapping executions and does not
    /// rethrow a failed task into the caller's context.
    /// </summary>
    public class AsyncCommand : ICommand
    {
        private const AsyncRelayCommandOptions Options =
            AsyncRelayCommandOptions.AllowConcurrentExecutions | AsyncRelayCommandOptions.FlowExceptionsToTaskScheduler;

        private readonly AsyncRelayCommand _command;

        public AsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
        {
            _command = canExecute == null
                ? new AsyncRelayCommand(execute, Options)
                : new AsyncRelayCommand(execute, canExecute, Options);
        }

        public event EventHandler CanExecuteChanged
        {
            add => _command.CanExecuteChanged += value;
            remove => _command.CanExecuteChanged -= value;
        }

        public bool CanExecute(object parameter) => _command.CanExecute(parameter);

        public void Execute(object parameter) => _command.Execute(parameter);

        /// <summary>
        /// Tells bound controls to query CanExecute again.
        /// </summary>
        public void ChangeCanExecute() => _command.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Asynchronous command taking a parameter of type T.
    /// </summary>
    public class AsyncCommand<T> : ICommand
    {
        private const AsyncRelayCommandOptions Options =
            AsyncRelayCommandOptions.AllowConcurrentExecutions | AsyncRelayCommandOptions.FlowExceptionsToTaskScheduler;

        private readonly AsyncRelayCommand<T> _command;

        public AsyncCommand(Func<T, Task> execute, Func<bool> canExecute = null)
        {
            _command = canExecute == null
                ? new AsyncRelayCommand<T>(execute, Options)
                : new AsyncRelayCommand<T>(execute, _ => canExecute(), Options);
        }

        public event EventHandler CanExecuteChanged
        {
            add => _command.CanExecuteChanged += value;
            remove => _command.CanExecuteChanged -= value;
        }

        public bool CanExecute(object parameter) => _command.CanExecute(parameter);

        public void Execute(object parameter) => _command.Execute(parameter);

        public void ChangeCanExecute() => _command.NotifyCanExecuteChanged();
    }
}
