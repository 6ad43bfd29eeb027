namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Current page interface for controls and extensions.
    /// </summary>
    /// <seealso cref="Evritro.Mobile.Forms.Core.Interfaces.IDialogService" />
    public interface IPage : IDialogService
    {
        /// <summary>
        /// Gets or sets the binding context.
        /// </summary>
        /// <value>The binding context.</value>
        IViewModel BindingContext { get; set; }

        /// <summary>
        /// Gets the navigation.
        /// </summary>
        /// <value>The navigation.</value>
        Microsoft.Maui.Controls.INavigation Navigation { get; }
        /// <summary>
        /// Cleans up the page. IViewModel has its own Cleanup, so the page and its binding context
        /// are released separately.
        /// </summary>
        void Cleanup();
    }
}
