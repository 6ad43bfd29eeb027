/*
 * Wraps the injected IPreferences store in typed properties, each reading or writing one fixed key
 * with a default. Getters return that default until a value has been set, and setters write
 * straight through to the store.
 */
using Microsoft.Maui.Storage;

namespace Evritro.Mobile.SppMobile.Services
{
    /// <summary>
    /// Provides access to Basic Settings via Preferences
    /// </summary>
    public class BaseSettings
    {
        protected readonly IPreferences _preferences;
        /// <summary>
        /// These are the values returned when nothing is stored: admin mode off and a timeout of
        /// 10.
        /// </summary>
        private static readonly bool AdminModeEnabledDefault = false;
        private static readonly int TimeoutDefault = 10;
        private const string AdminModeEnabledKey = "admin_mode_enabled_preference";
        private const string TimeoutKey = "timeout_key";
        private const string ThemeTagKey = "theme_tag_key";
        private const string ThemeContentKey = "theme_content_key";
        private const string MobilePrintInstructionShowedKey = "showed_mp_instruction_key";

        public BaseSettings(IPreferences preferences)
        {
            _preferences = preferences;
        }

        public int Timeout
        {
            get => _preferences.Get(TimeoutKey, TimeoutDefault);
            set => _preferences.Set(TimeoutKey, value);
        }

        public bool AdminModeEnabled
        {
            get => _preferences.Get(AdminModeEnabledKey, AdminModeEnabledDefault);
            set => _preferences.Set(AdminModeEnabledKey, value);
        }

        public string ThemeTag
        {
            // Null means no theme is stored yet. CustomerSettingsService compares ThemeTag with
            // the server's ETag and treats empty ThemeContent as no cached theme.
            get => _preferences.Get(ThemeTagKey, (string)null);
            set => _preferences.Set(ThemeTagKey, value);
        }

        public string ThemeContent
        {
            get => _preferences.Get(ThemeContentKey, (string)null);
            set => _preferences.Set(ThemeContentKey, value);
        }
    }
}
