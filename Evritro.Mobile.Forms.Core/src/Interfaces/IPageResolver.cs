namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Locator service for resolving the Instance of the Current <see cref="IPage"/> topmost within property <see cref="Microsoft.Maui.Controls.Application.MainPage"/> implementing interface <see cref="IPage"/>.
    /// </summary>
    public interface IPageResolver
    {
        /// <summary>
        /// Gets the current <see cref="IPage"/> topmost within the MAUI MainPage's stack implementing interface <see cref="IPage"/>.
        /// </summary>
        /// <value>The page.</value>
        IPage CurrentPage { get; }
    }
}
