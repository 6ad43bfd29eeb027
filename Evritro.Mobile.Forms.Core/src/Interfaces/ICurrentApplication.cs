using System.Diagnostics.Contracts;

namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Application Manager Interface
    /// </summary>
    public interface ICurrentApplication
    {
        /// <summary>
        /// Gets the main page.
        /// </summary>
        /// <value>The main page.</value>
        IPage MainPage { get; }

        /// <summary>
        /// Gets the current page.
        /// </summary>
        /// <value>The current page.</value>
        IPage CurrentPage { get; }

        /// <summary>
        /// Sets the main page.
        /// </summary>
        /// <param name="mainPage">The main page.</param>
        /// <param name="useNavigation">if set to <c>true</c> [use navigation].</param>
        void SetMainPage(IPage mainPage, bool useNavigation);
    }
}
