using Evritro.Mobile.Forms.Core.Commands;
using Evritro.Mobile.Forms.Core.Interfaces;
using System;
using System.Threading.Tasks;

namespace Evritro.Mobile.Forms.Core.Commands
{
    /// <summary>
    /// Abstract Class Async Command for Asynchronous Operations
    /// </summary>
    public abstract class AsyncCommandBase : IAsyncCommand
    {
        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to <see langword="null" />.</param>
        public async void Execute(object parameter)
        {
            // ICommand.Execute returns void, so the task cannot be handed back. This returns at
            // the first incomplete await, and an exception from ExecuteAsync is raised on the
            // captured synchronization context rather than to the caller.
            await ExecuteAsync(parameter);
        }

        /// <summary>
        /// Executes command.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public abstract Task ExecuteAsync(object parameter);

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to <see langword="null" />.</param>
        /// <returns><see langword="true" /> if this command can be executed; otherwise, <see langword="false" />.</returns>
        public abstract bool CanExecute(object parameter);

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raises the <see cref="CanExecuteChanged" /> event.
        /// </summary>
        protected void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
