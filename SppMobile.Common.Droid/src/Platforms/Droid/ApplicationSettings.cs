using Android.OS;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.SppMobile.Services;

namespace SppMobile.Common.Platforms.Droid
{
    /// <summary>
    /// Android application settings; the stored ones (theme, administrator mode, timeout) are
    /// kept in the preferences by <see cref="BaseSettings"/>.
    /// </summary>
    public class ApplicationSettings : BaseSettings, IApplicationSettings
    {
        /// <summary>
        /// Android doesn't need to open settings.
        /// </summary>
        public bool CanOpenSettings => false;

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
        public ApplicationSettings(IPreferences preferences) : base(preferences)
        {
        }

        /// <summary>
        /// Android doesn't need to open settings.
        /// </summary>
        public void OpenSettings()
        {
        } 
    }
}
