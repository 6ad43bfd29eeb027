using System.Threading.Tasks;
using System.Windows.Input;

namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Async Command
    /// </summary>
    /// <seealso cref="System.Windows.Input.ICommand" />
    public interface IAsyncCommand : ICommand
    {
        /// <summary>
        /// Executes command.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>Task.</returns>
        Task ExecuteAsync(object parameter);
    }
}
