namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Application Setting Interface.
    /// </summary>
    public interface IApplicationSettings
    {
        /// <summary>
        /// Open the operating system's host settings.
        /// </summary>
        void OpenSettings();

        /// <summary>
        /// Gets a value indicating whether [administrator mode enabled].
        /// </summary>
        /// <value><c>true</c> if [administrator mode enabled]; otherwise, <c>false</c>.</value>
        bool AdminModeEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether the host settings can be opened, as OpenSettings does.
        /// </summary>
        bool CanOpenSettings { get; }

        /// <summary>
        /// Gets or sets the timeout.
        /// </summary>
        /// <value>The timeout.</value>
        int Timeout { get; set; }

        /// <summary>
        /// Gets or sets the theme tag.
        /// </summary>
        /// <value>The theme tag.</value>
        string ThemeTag { get; set; }

        /// <summary>
        /// Gets or sets the theme content.
        /// </summary>
        /// <value>The theme content.</value>
        string ThemeContent { get; set; }

        /// <summary>
        /// Gets the os version.
        /// </summary>
        /// <value>The os version.</value>
        string PlatformVersion { get; }

        /// <summary>
        /// Gets the environment operating system.
        /// </summary>
        /// <value>The environment operating system.</value>
        string Platform { get; }
    }
}
