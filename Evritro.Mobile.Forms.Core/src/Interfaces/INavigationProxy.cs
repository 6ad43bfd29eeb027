using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Navigation Proxy Interface
    /// </summary>
    public interface INavigationProxy
    {
        /// <summary>
        /// Gets the navigation stack.
        /// </summary>
        /// <value>The navigation stack.</value>
        IReadOnlyList<IPage> NavigationStack { get; }

        /// <summary>
        /// Gets the modal stack.
        /// </summary>
        /// <value>The modal stack.</value>
        IReadOnlyList<IPage> ModalStack { get; }

        /// <summary>
        /// Removes the page.
        /// </summary>
        /// <param name="page">The page.</param>
        void RemovePage(IPage page);

        /// <summary>
        /// Inserts the page before.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="before">The before.</param>
        void InsertPageBefore(IPage page, IPage before);

        /// <summary>
        /// Pushes the asynchronous.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>Task.</returns>
        Task PushAsync(IPage page);

        /// <summary>
        /// Pops the asynchronous.
        /// </summary>
        /// <returns>Task&lt;IPage&gt;.</returns>
        Task<IPage> PopAsync();

        /// <summary>
        /// Pops to root asynchronous.
        /// </summary>
        /// <returns>Task.</returns>
        Task PopToRootAsync();

        /// <summary>
        /// Pushes the modal asynchronous.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>Task.</returns>
        Task PushModalAsync(IPage page);

        /// <summary>
        /// Pops the modal asynchronous.
        /// </summary>
        /// <returns>Task&lt;IPage&gt;.</returns>
        Task<IPage> PopModalAsync();

        /// <summary>
        /// Pushes the asynchronous.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        /// <returns>Task.</returns>
        Task PushAsync(IPage page, bool animated);

        /// <summary>
        /// Pops the asynchronous.
        /// </summary>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        /// <returns>Task&lt;IPage&gt;.</returns>
        Task<IPage> PopAsync(bool animated);

        /// <summary>
        /// Pops to root asynchronous.
        /// </summary>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        /// <returns>Task.</returns>
        Task PopToRootAsync(bool animated);
        
        /// <summary>
        /// Pushes the modal asynchronous.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        /// <returns>Task.</returns>
        Task PushModalAsync(IPage page, bool animated);

        /// <summary>
        /// Pops the modal asynchronous.
        /// </summary>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        /// <returns>Task&lt;IPage&gt;.</returns>
        Task<IPage> PopModalAsync(bool animated);
    }
}
