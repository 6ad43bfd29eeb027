using Android.OS;
using Evritro.Mobile.Forms.Core.Interfaces;

namespace SppMobile.Common.Platforms.Droid
{
    /// <summary>
    /// Android application settings.
    /// </summary>
    public class ApplicationSettings : IApplicationSettings
    {
        /// <summary>
        /// Android doesn't need to open settings.
        /// </summary>
        public bool CanOpenSettings => false;
        /// <summary>
        /// Gets or sets the theme content.
        /// </summary>
        /// <value>
        /// The theme content.
        /// </value>
        public string ThemeContent { get; set; }

        /// <summary>
        /// Gets the platform version.
        /// </summary>
        /// <value>
        /// The platform version.
        /// </value>
        public string PlatformVersion => Build.VERSION.Release;
         
        /// <summary>
        /// Gets the platform.
        /// </summary>
        /// <value>
        /// The platform.
        /// </value>
        public string Platform => DeviceInfo.Platform == DevicePlatform.Android ? "Android" : "";

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationSettings"/> class.
        /// </summary>
        /// <param name="preferences">The preferences.</param>
        public ApplicationSettings(IPreferences preferences)
        {
        }

        /// <summary>
        /// Android doesn't need to open settings.
        /// </summary>
        public void OpenSettings()
        {
        } 

        /// <summary>
        /// Gets or sets a value indicating whether [administrator mode enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [administrator mode enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool AdminModeEnabled { get; set; }

        /// <summary>
        /// Gets or sets the timeout.
        /// </summary>
        /// <value>
        /// The timeout.
        /// </value>
        public int Timeout { get; set; }
        /// <summary>
        /// Gets or sets the theme tag.
        /// </summary>
        /// <value>
        /// The theme tag.
        /// </value>
        public string ThemeTag { get; set; }
    }
}
