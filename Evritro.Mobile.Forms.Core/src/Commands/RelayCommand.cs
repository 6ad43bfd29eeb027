using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Evritro.Mobile.Forms.Core.Commands
{
    /// <summary>
    /// Relay Command with Optional CanExecute
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// The can execute
        /// </summary>
        private readonly Func<object, bool> _canExecute;
        /// <summary>
        /// The execute
        /// </summary>
        private readonly Action<object> _execute;

        #region Constructors        
        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand" /> class.
        /// </summary>
        /// <param name="execute">The execute.</param>
        /// <param name="canExecute">The can execute.</param>
        /// <param name="npc">The <see cref="INotifyPropertyChanged"/>.</param>
        /// <exception cref="System.ArgumentNullException">execute</exception>
        public RelayCommand(Action execute, Func<bool> canExecute, INotifyPropertyChanged npc = null) : this((obj) => execute(), (obj) => canExecute())
        {
            // The chained constructor only captures execute and canExecute in lambdas without
            // calling them, so these null checks still run before either is ever invoked.
            if (execute == null) throw new ArgumentNullException(nameof(execute));
            if (canExecute == null) throw new ArgumentNullException(nameof(canExecute));
            if (npc != null)
            {
                // Any property change on npc, whatever its name, re-raises CanExecuteChanged.
                // Through this handler, npc keeps a reference to the command.
                npc.PropertyChanged += (c, e) => ChangeCanExecute();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand" /> class.
        /// </summary>
        /// <param name="execute">The execute.</param>
        /// <param name="canExecute">The can execute.</param>
        /// <exception cref="System.ArgumentNullException">execute</exception>
        public RelayCommand(Action execute, Func<bool> canExecute) : this((obj) => execute(), (obj) => canExecute())
        {
            // A two-argument call binds here rather than to the overload with optional npc,
            // because C# prefers the candidate that needs no default arguments.
            if (execute == null) throw new ArgumentNullException(nameof(execute));
            if (canExecute == null) throw new ArgumentNullException(nameof(canExecute));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand" /> class.
        /// </summary>
        /// <param name="execute">The execute.</param>
        /// <param name="canExecute">The can execute.</param>
        /// <exception cref="System.ArgumentNullException">canExecute</exception>
        public RelayCommand(Action<object> execute, Func<object, bool> canExecute) : this(execute)
        {
            if (canExecute == null) throw new ArgumentNullException(nameof(canExecute));
            // Assigned after this(execute) has already stored and null-checked _execute.
            this._canExecute = canExecute;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand" /> class.
        /// </summary>
        /// <param name="execute">The execute.</param>
        /// <exception cref="System.ArgumentNullException">execute</exception>
        public RelayCommand(Action execute) : this((obj) => execute())
        {
            if (execute == null) throw new ArgumentNullException(nameof(execute));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand" /> class.
        /// </summary>
        /// <param name="execute">The execute.</param>
        /// <exception cref="System.ArgumentNullException">execute</exception>
        public RelayCommand(Action<object> execute)
        {
            if (execute == null) throw new ArgumentNullException(nameof(execute));
            this._execute = execute;
        }
        #endregion

        #region Members        
        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to <see langword="null" />.</param>
        /// <returns><see langword="true" /> if this command can be executed; otherwise, <see langword="false" />.</returns>
        public bool CanExecute(object parameter)
        {
            // A null _canExecute means always executable. The constructors without a canExecute
            // argument leave it null.
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// Changes the can execute.
        /// </summary>
        public void ChangeCanExecute()
        {
            // Bound controls re-query CanExecute only when this is raised. Outside the npc
            // overload, callers must call it themselves.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to <see langword="null" />.</param>
        public void Execute(object parameter)
        {
            // CanExecute is not checked here, so gating execution is left to the caller.
            _execute(parameter);
        }

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        #endregion
    }

    /// <summary>
    /// RelayCommand with strongly typed object
    /// </summary>
    /// <typeparam name="T">Type parameter</typeparam>
    public sealed class RelayCommand<T> : RelayCommand
    {
        #region Constructors        
        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand{T}"/> class.
        /// </summary>
        /// <param name="execute">The execute.</param>
        /// <exception cref="ArgumentNullException">execute</exception>
        public RelayCommand(Action<T> execute) : base((obj) => execute((T)obj))
        {
            // The cast happens at execute time, not at construction. For example, a
            // RelayCommand<int> executed with null throws NullReferenceException on unboxing, and
            // a parameter of another type throws InvalidCastException.
            if (execute == null) throw new ArgumentNullException(nameof(execute));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand{T}"/> class.
        /// </summary>
        /// <param name="execute">The execute.</param>
        /// <param name="canExecute">The can execute.</param>
        /// <exception cref="ArgumentNullException">
        /// execute
        /// or
        /// canExecute
        /// </exception>
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute) : base((obj) => execute((T)obj),(obj) => canExecute((T)obj))
        {
            // The same (T) cast applies to CanExecute, so a null or mistyped parameter fails there
            // as it does in execute.
            if (execute == null) throw new ArgumentNullException(nameof(execute));
            if (canExecute == null) throw new ArgumentNullException(nameof(canExecute));
        }
        #endregion
    }
}
