/*
 * Reads and writes the app's server and device settings as string entries in secure storage, each
 * under one of the static key names. Most properties go straight to storage on every get and set,
 * so storage holds the current value. ValidateSsl and LastUpdated differ: their getters return
 * fields that the constructor loads once, while their setters update both the field and storage.
 * Booleans are stored as bool.ToString() text and parsed back on read.
 */
using Microsoft.Extensions.Options;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Interfaces;
using System;

namespace Evritro.Mobile.ServiceProxy.Services
{
    public class ServerSettings : IServerSettings
    {
        /// <summary>
        /// Unlike the keys below, this field is a mutable static and not readonly. It holds the
        /// text "UserAgent" until SetDefaultUserAgent replaces it for every instance.
        /// </summary>
        public static string UserAgent = "UserAgent";
        public static readonly string ServerKey = "server";
        public static readonly string CloudEnvironmentKey = "cloud_environment";
        public static readonly string ValidateSslKey = "validate_ssl";
        public static readonly string CustomerIdKey = "customer_id";
        public static readonly string SitePasswordKey = "site_password";
        public static readonly string SiteKeyKey = "site_key";
        public static readonly string ThemeNameKey = "theme_name";
        public static readonly string MobileSubmissionEnableKey = "mobile_submission_enable_key";
        public static readonly string LastUpdatedKey = "last_updated";
        public static readonly string PinCodeEnabledKey = "pin_code_enabled_key";
        public static readonly string BillingAccountEnabledKey = "billing_account_enabled_key";
        /// <summary>
        /// The field name stands as is. ManualiOSProfileDownloadEnabled reads and writes its value
        /// under this key.
        /// </summary>
        public static readonly string useMDM = "use_mdm_key";
        public static readonly string iOSPrinterUrlKey = "ios_printer_url";
        public static readonly string AndroidPrinterUrlKey = "android_printer_url";
        public static readonly string UsernameKey = "app_username";
        public static readonly string AppCodeKey = "app_code";
        public static readonly string PrinterNameKey = "printer_name";
        public static readonly string PrivacyConfirmVersionKey = "privacy_confirm_version";

        private readonly ISecureStorage _secureStorage;

        /// <summary>
        /// The ValidateSsl and LastUpdated getters return these cached values. A change written to
        /// storage by another ServerSettings instance is not seen until a new instance is
        /// constructed.
        /// </summary>
        private bool _validateSsl;
        private DateTime _lastUpdated;
        private string _iOSPrinterUrl;
        private string _androidPrinterUrl;
        private string _printerName;
        private string _themeName;
        private bool _mobileSubmissionEnabled;
        private bool _pinCodeEnabled;
        private bool _billingAccountEnabled;
        private bool _manualiOSProfileDownloadEnabled;
        private string _privacyConfirmVersion;

        /// <summary>
        /// The setter stores "True" or "False", which the constructor later reads back with
        /// bool.Parse.
        /// </summary>
        public bool ValidateSsl
        {
            get => _validateSsl;
            set
            {
                _validateSsl = value;
                _secureStorage.SetProperty(ValidateSslKey, _validateSsl.ToString(), false);
            }
        }
        public string Server
        {
            get => _secureStorage.GetProperty(ServerKey);
            set => _secureStorage.SetProperty(ServerKey, value, false);
        }

        /// <summary>
        /// This is the only setter here that passes true as SetProperty's third argument. Every
        /// other setter passes false.
        /// </summary>
        public string CloudEnvironment
        {
            get => _secureStorage.GetProperty(CloudEnvironmentKey);
            set => _secureStorage.SetProperty(CloudEnvironmentKey, value, true);
        }

        public string CustomerId
        {
            get => _secureStorage.GetProperty(CustomerIdKey);
            // "common" in any letter case, such as "Common" or "COMMON", removes the stored entry
            // instead of saving it. Any other value is passed to storage unchanged.
            set
            {
                if(StringComparer.OrdinalIgnoreCase.Equals("common", value))
                {
                    _secureStorage.RemoveProperty(CustomerIdKey);
                    return;
                }
                _secureStorage.SetProperty(CustomerIdKey, value, false);
            }
        }
        /// <summary>
        /// Kept in secure storage like the other settings, where the store migration puts it.
        /// </summary>
        public string PrivacyConfirmVersion
        {
            // A missing entry comes back as an empty string, so callers never get null from this
            // getter. The field is refreshed on each read.
            get
            {
                _privacyConfirmVersion = _secureStorage.GetProperty(PrivacyConfirmVersionKey) ?? "";
                return _privacyConfirmVersion;
            }
            set
            {
                _privacyConfirmVersion = value;
                _secureStorage.SetProperty(PrivacyConfirmVersionKey, value, false);
            }
        }

        public bool MobileSubmissionEnabled
        {
            get
            {
                // A missing entry or text that does not parse as a boolean yields false.
                // bool.TryParse ignores case, so "true" and "True" both give true.
                if (bool.TryParse(_secureStorage.GetProperty(MobileSubmissionEnableKey), out var result))
                {
                    return result;
                }

                return false;
            }

            // The setter writes bool.ToString() text, "True" or "False", which the getter parses
            // back.
            set
            {
                _mobileSubmissionEnabled = value;
                _secureStorage.SetProperty(MobileSubmissionEnableKey, _mobileSubmissionEnabled.ToString(), false);
            }
        }

        public string SitePassword
        {
            get => _secureStorage.GetProperty(SitePasswordKey);
            set => _secureStorage.SetProperty(SitePasswordKey, value, false);
        }

        public string SiteKey
        {
            get => _secureStorage.GetProperty(SiteKeyKey);
            set => _secureStorage.SetProperty(SiteKeyKey, value, false);
        }

        public string ThemeName
        {
            get => _secureStorage.GetProperty(ThemeNameKey);
            set
            {
                _themeName = value;
                _secureStorage.SetProperty(ThemeNameKey, value, false);
            }
        }

        /// <summary>
        /// The getter returns the cached field and does not read storage.
        /// </summary>
        public DateTime LastUpdated
        {
            get => _lastUpdated;
            set
            {
                _lastUpdated = value;
                // The value is written in the round-trip "O" format with the invariant culture, so
                // the text keeps its full precision and its Kind marker when the constructor
                // parses it again.
                _secureStorage.SetProperty(LastUpdatedKey, value.ToString("O", System.Globalization.CultureInfo.InvariantCulture), false);
            }
        }

        public string Username
        {
            get => _secureStorage.GetProperty(UsernameKey);
            set => _secureStorage.SetProperty(UsernameKey, value, false);
        }

        public string AppCode
        {
            get => _secureStorage.GetProperty(AppCodeKey);
            set => _secureStorage.SetProperty(AppCodeKey, value, false);
        }

        public string iOSPrinterUrl
        {
            get => _secureStorage.GetProperty(iOSPrinterUrlKey);
            set
            {
                _iOSPrinterUrl = value;
                _secureStorage.SetProperty(iOSPrinterUrlKey, value, false);
            }
        }

        public string AndroidPrinterUrl
        {
            get => _secureStorage.GetProperty(AndroidPrinterUrlKey);
            set
            {
                _androidPrinterUrl = value;
                _secureStorage.SetProperty(AndroidPrinterUrlKey, value, false);
            }
        }

        public string PrinterName
        {
            get => _secureStorage.GetProperty(PrinterNameKey);
            set
            {
                _printerName = value;
                _secureStorage.SetProperty(PrinterNameKey, value, false);
            }
        }
        public bool PinCodeEnabled
        {
            get
            {
                // bool.TryParse sets the out value to false when parsing fails, so a missing or
                // malformed entry reads as false, the same result as the explicit branch in
                // MobileSubmissionEnabled.
                bool.TryParse(_secureStorage.GetProperty(PinCodeEnabledKey), out bool pinCodeEnabled);
                return pinCodeEnabled;
            }
            set
            {
                _pinCodeEnabled = value;
                _secureStorage.SetProperty(PinCodeEnabledKey, _pinCodeEnabled.ToString(), false);
            }
        }
        public bool ManualiOSProfileDownloadEnabled
        {
            get
            {
                // The value is read from the useMDM key, not from a key named after this property.
                bool.TryParse(_secureStorage.GetProperty(useMDM), out bool manualiOSProfileDownloadEnabled);
                return manualiOSProfileDownloadEnabled;
            }
            set
            {
                _manualiOSProfileDownloadEnabled = value;
                _secureStorage.SetProperty(useMDM, _manualiOSProfileDownloadEnabled.ToString(), false);
            }
        }
        public bool BillingAccountEnabled
        {
            get
            {
                bool.TryParse(_secureStorage.GetProperty(BillingAccountEnabledKey), out bool billingAccountEnabled);
                return billingAccountEnabled;
            }
            set
            {
                _billingAccountEnabled = value;
                _secureStorage.SetProperty(BillingAccountEnabledKey, _billingAccountEnabled.ToString(), false);
            }
        }
        /// <summary>
        /// The constructor loads the two cached values only when their entries exist. If stored
        /// text is present but is not valid bool or date text, bool.Parse or DateTime.Parse throws,
        /// and construction fails.
        /// </summary>
        public ServerSettings(ISecureStorage secureStorage)
        {
            _secureStorage = secureStorage;

            if (_secureStorage.GetProperty(ValidateSslKey) != null)
            {
                _validateSsl = bool.Parse(_secureStorage.GetProperty(ValidateSslKey));
            }

            if (_secureStorage.GetProperty(LastUpdatedKey) != null)
            {
                _lastUpdated = DateTime.Parse(_secureStorage.GetProperty(LastUpdatedKey));
            }

            _iOSPrinterUrl = _secureStorage.GetProperty(iOSPrinterUrlKey);
            _androidPrinterUrl = _secureStorage.GetProperty(AndroidPrinterUrlKey);
            _themeName = _secureStorage.GetProperty(ThemeNameKey);
            // The getter overwrites this field on each read anyway.
            _privacyConfirmVersion = _secureStorage.GetProperty(PrivacyConfirmVersionKey);
        }

        /// <summary>
        /// This instance method assigns the static UserAgent, so the new value is seen by every
        /// instance and by any code that reads ServerSettings.UserAgent.
        /// </summary>
        public void SetDefaultUserAgent(string userAgent)
        {
            UserAgent = userAgent;
        }
    }
}
