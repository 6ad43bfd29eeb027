/*
 * Registers the device from a parsed RegistrationCode and exposes the resulting registration
 * state. RegisterAsync stores the server origin and the SSL choice, acquires a token according to
 * the code's version, and then refreshes customer and printer settings through
 * ICustomerSettingsService. The app-code methods fetch or create a user PIN through
 * IUserAccountService with the current access token and map it to a DigestPasswordInfo.
 */
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mobile.SppMobile.Extensions;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.Models;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Devices;

namespace Evritro.Mobile.SppMobile.Services
{
    public class RegistrationService : IRegistrationService
    {
        private readonly ILogger _logger;
        private readonly ITokenProvider _tokenProvider;
        private readonly IServerSettings _serverSettings;

        private readonly ICustomerSettingsService _customerSettingsService;

        private readonly IMobileRegistrationApi _mobileRegistrationApi;

        private readonly IUserAccountService _userAccountService;

        public RegistrationService(
            ILogger<RegistrationService> logger,
            ITokenProvider tokenProvider,
            IServerSettings serverSettings,
            IMobileRegistrationApi mobileRegistrationApi,
            IUserAccountService userAccountService,
            ICustomerSettingsService customerSettingsService
        )
        {
            _logger = logger;
            _tokenProvider = tokenProvider;
            _serverSettings = serverSettings;
            _mobileRegistrationApi = mobileRegistrationApi;
            _userAccountService = userAccountService;
            _customerSettingsService = customerSettingsService;
        }

        /// <summary>
        /// Registration is judged only by whether the token provider holds a valid token, not by
        /// any stored server settings.
        /// </summary>
        public bool IsRegistered => _tokenProvider.HasValidToken();

        public async Task<bool> RegisterAsync(RegistrationCode registrationCode)
        {
            _logger.LogDebug("Registering device with registration code");

            // An invalid code throws instead of returning false, so callers must catch
            // InvalidRegistrationCodeException.
            if (registrationCode.IsValid == false)
            {
                _logger.LogWarning("Registration code from QR code is invalid.");
                throw new InvalidRegistrationCodeException();
            }

            // These settings are written before the version switch, so they stay changed even when
            // the version is unsupported and the method returns false.
            _serverSettings.ValidateSsl = registrationCode.ValidateSsl;

            // new Uri throws on a null or relative ServerUrl, as happens with a version 1 or 2
            // code scanned without a URL segment.
            var uri = new Uri(registrationCode.ServerUrl);

            // Only the scheme and authority are kept, so any path, such as the service suffix
            // added for version 1 codes, is dropped from Server.
            _serverSettings.Server = uri.Scheme + "://" + uri.Authority.TrimEnd('/');

            switch (registrationCode.Version)
            {
                // Version 1 tokens are converted locally and saved directly; version 2 has no case
                // here and falls through to default.
                case 1:
                {
                    _tokenProvider.SaveToken(registrationCode.Token.ToToken());
                    break;
                }
                case 4:
                {
                    // Version 4 sends the decoded token and the full URL to the registration API,
                    // exchanges the returned authorization code for tokens, and only then stores
                    // the customer id and site credentials.
                    MobileRegistrationResponse mobileRegistration =
                        await _mobileRegistrationApi.RegisterAsync(registrationCode.Token, registrationCode.ServerUrl);

                    await _tokenProvider.ExchangeAuthorizationCodeAsync(mobileRegistration.AuthorizationCode);

                    SaveRegistrationSettings(mobileRegistration);
                    break;
                }
                case 10:
                {
                    // E-mail sign-in has already stored the token and the customer id.
                    break;
                }
                default:
                {
                    return false;
                }
            }

            await UpdateAppDataAsync();

            return true;
        }

        /// <summary>
        /// True only on iOS or Android when that platform's printer URL is non-empty and mobile
        /// submission is enabled; any other platform gives false.
        /// </summary>
        public bool MobilePrintReady =>
            (DeviceInfo.Platform == DevicePlatform.iOS
             && !string.IsNullOrEmpty(_serverSettings.iOSPrinterUrl)
             && _serverSettings.MobileSubmissionEnabled)
            || (DeviceInfo.Platform == DevicePlatform.Android
                && !string.IsNullOrEmpty(_serverSettings.AndroidPrinterUrl)
                && _serverSettings.MobileSubmissionEnabled);

        public string iOSPrinterUrl => _serverSettings.iOSPrinterUrl;

        public string Username => _serverSettings.Username;

        public async Task<DigestPasswordInfo> GetAppCodeAsync()
        {
            // The token is fetched on each call, and a null token passes a null access token
            // along.
            var userPin = await _userAccountService.RetrieveUserPinCode(_serverSettings.CustomerId, (await _tokenProvider.GetTokenAsync())?.AccessToken);
            
            // An empty code means no PIN exists yet, so one is created.
            if (string.IsNullOrEmpty(userPin.Code))
            {
                //create 
                userPin = await _userAccountService.CreateUserPinCode(_serverSettings.CustomerId, (await _tokenProvider.GetTokenAsync())?.AccessToken);
            }

            return ToDigestPasswordInfo(userPin);
        }

        public async Task<DigestPasswordInfo> ResetAppCodeAsync()
        {
            // Always requests a new PIN instead of reading the existing one.
            var userPin = await _userAccountService.CreateUserPinCode(_serverSettings.CustomerId, (await _tokenProvider.GetTokenAsync())?.AccessToken);

            return ToDigestPasswordInfo(userPin);
        }

        private DigestPasswordInfo ToDigestPasswordInfo(PinCodeResponse pinCodeResponse)
        {
            // An empty code yields PinCodeAvailable false, with Username and PinCode left unset.
            if (string.IsNullOrEmpty(pinCodeResponse.Code))
            {
                return new DigestPasswordInfo { PinCodeAvailable = false };
            }

            return new DigestPasswordInfo
            { Username = pinCodeResponse.Username, PinCodeAvailable = true, PinCode = pinCodeResponse.Code };
        }

        private void SaveRegistrationSettings(MobileRegistrationResponse mobileRegistration)
        {
            // Failures are logged and swallowed, so registration still continues to the settings
            // refresh.
            try
            {
                _serverSettings.CustomerId = mobileRegistration.CustomerId;
                _serverSettings.SiteKey = mobileRegistration.SiteKey;
                _serverSettings.SitePassword = mobileRegistration.SitePassword;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Unable to store Mobile Registration Response.");
            }
        }


        private bool TryDecrypt(string siteKey, string customerId, string data, out string result)
        {
            result = null;
            try
            {
                result = AesOperation.Decrypt(siteKey, customerId, data);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private async Task UpdateAppDataAsync()
        {
            try
            {
                // The forced update must run first because it refreshes the customer id that
                // UpdateIppSettingsAsync then uses to query printers. Exceptions are logged and
                // not rethrown, so RegisterAsync still returns true.
                await _customerSettingsService.UpdateSettingsAsync(true);
                await _customerSettingsService.UpdateIppSettingsAsync();

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to update customer settings after user registration.");
            }
        }
    }
}
