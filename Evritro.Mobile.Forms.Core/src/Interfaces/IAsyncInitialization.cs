/*
 * Exposes a task through which callers can await an object's asynchronous setup.
 */
using System.Threading.Tasks;

namespace Evritro.Mobile.Forms.Core.Interfaces
{
    public interface IAsyncInitialization
    {
        /// <summary>
        /// Awaiting this task waits for the initialization it represents.
        /// </summary>
        Task Initialization { get; }
    }
}
