using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.SppMobile.Interfaces;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models;
using Newtonsoft.Json;

namespace Evritro.Mobile.SppMobile.Services
{
    /// <summary>
    /// Controls the return and persistance of shared customer settings. Combines duplicate 'customer settings' calls and 'shouldn't 'changes' occur more then daily
    /// </summary>
    public class CustomerSettingsService : ICustomerSettingsService
    {
        private readonly ILogger _logger;

        private readonly IMobileDataService _mobileDataService;

        private readonly IIppService _ippService;

        private readonly IServerSettings _serverSettings;

        private readonly IApplicationSettings _applicationSettings;

        private string _customerId;

        /// <summary>
        /// Initialize a new customer settings service
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="mobileDataService"></param>
        /// <param name="ippService"></param>
        /// <param name="serverSettings"></param>
        /// <param name="applicationSettings"></param>
        public CustomerSettingsService(ILogger<CustomerSettingsService> logger, IMobileDataService mobileDataService, IIppService ippService, IServerSettings serverSettings, IApplicationSettings applicationSettings)
        {
            _logger = logger;
            _mobileDataService = mobileDataService;
            _ippService = ippService;
            _serverSettings = serverSettings;
            _applicationSettings = applicationSettings;
            _customerId = _serverSettings.CustomerId;
        }

        public async Task<ThemeResponse> GetThemeAsync()
        {
            //get last update time from preferences, and customersettings
            var lastUpdate = _serverSettings.LastUpdated;
            var timeNow = DateTime.UtcNow;

            if ((timeNow - lastUpdate).TotalHours < 24)
            {
                return GetCachedTheme();
            }

            //get and process customer settings
            var customerSettings = await _mobileDataService.GetCustomerSettingsAsync();

            _serverSettings.ThemeName = customerSettings.SecureReleaseSettings.Theme;
            _serverSettings.LastUpdated = timeNow;

            //if the theme is passed back as null, there is no specific theme for this customer, and we can rely on the current branding to drive theming
            //check theme
            if (customerSettings.ThemeSettings == null ||
                _applicationSettings.ThemeTag == customerSettings.ThemeSettings.ETag)
            {
                return GetCachedTheme();
            }

            //persist theme
            _applicationSettings.ThemeTag = customerSettings.ThemeSettings.ETag;
            _applicationSettings.ThemeContent = JsonConvert.SerializeObject(customerSettings.ThemeSettings, Formatting.None);

            return customerSettings.ThemeSettings;
        }


        public ThemeResponse GetCachedTheme()
        {
            var customerTheme = _applicationSettings.ThemeContent;

            if (!string.IsNullOrEmpty(customerTheme))
            {
                var deserializedCustomerTheme = JsonConvert.DeserializeObject<ThemeResponse>(customerTheme);

                return deserializedCustomerTheme;
            }

            //theme not set
            return null;
        }

        public async Task UpdateSettingsAsync(bool forceUpdate)
        {
            _logger.LogDebug($"{nameof(UpdateSettingsAsync)}");

            var lastUpdate = _serverSettings.LastUpdated;
            var timeNow = DateTime.UtcNow;

            if (!forceUpdate && 
                !string.IsNullOrEmpty(_serverSettings.CustomerId) &&
                lastUpdate != DateTime.MinValue && 
                (timeNow - lastUpdate).TotalHours < 24)
            {
                //these will have been updated in the last 24 hours based on _serverSettings update
                //to force a refresh, modify the _serverSettings to a time 24 or more hours in the past
                return;
            }

            var customerSettings = await _mobileDataService.GetCustomerSettingsAsync();

            //persist customer id 
            _customerId = customerSettings.CustomerId.ToString();
            _serverSettings.CustomerId = _customerId;

            //persist customer theme setting to preferences - so we can apply it in-app
            _serverSettings.ThemeName = customerSettings.SecureReleaseSettings.Theme;
            _serverSettings.LastUpdated = timeNow;
            _serverSettings.MobileSubmissionEnabled = customerSettings.SecureReleaseSettings.MobileSubmissionEnabled;
            _serverSettings.ManualiOSProfileDownloadEnabled =
                customerSettings.SecureReleaseSettings.ManualiOSProfileDownloadEnabled;
            _serverSettings.PinCodeEnabled = customerSettings.SecureReleaseSettings.PinCodeEnabled;
            _serverSettings.BillingAccountEnabled = customerSettings.SecureReleaseSettings.BillingAccountEnabled;

            //if the theme is passed back as null, there is no specific theme for this customer, and we can rely on the current branding to drive theming
            //check theme
            if (customerSettings.ThemeSettings != null && 
                _applicationSettings.ThemeTag != customerSettings.ThemeSettings.ETag)
            {
                //persist theme
                _applicationSettings.ThemeTag = customerSettings.ThemeSettings.ETag;
                _applicationSettings.ThemeContent = JsonConvert.SerializeObject(customerSettings.ThemeSettings, Formatting.None);
            }
        }

        /// <summary>
        /// Get the printers for the current customerId
        /// </summary>
        /// <remarks>Persists the printer urls and name, or empty strings when no printer is available</remarks>
        public async Task UpdateIppSettingsAsync()
        {
            //getprinters
            var ippResponse = await _ippService.GetPrintersAsync(_customerId);
            var printer = ippResponse?.ToPrinter();

            var uriIos = printer?.iOSPrinterUri();
            var uriAndroid = printer?.AndroidPrinterUri();
            var name = printer?.Name;

            //persist customer printer to preferences
            _serverSettings.iOSPrinterUrl = uriIos?.AbsoluteUri ?? string.Empty;
            _serverSettings.AndroidPrinterUrl = uriAndroid?.AbsoluteUri ?? string.Empty;
            _serverSettings.PrinterName = name ?? string.Empty;
        }
    }
}
