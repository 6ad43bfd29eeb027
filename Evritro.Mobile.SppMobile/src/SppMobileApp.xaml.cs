/*
 * Hosts the app's start-up, reset and lifecycle flow: the constructor clears secure storage when
 * the stored registration-version marker does not match, sets the locale and subscribes to
 * registration and reset messages. StartApplication must then be called to merge screen-size
 * styles and module resources and choose the first page. Every navigation replaces
 * _mainPageViewModel, and the previous one is cleaned up first when the switch comes from
 * registration or reset. Sleep and resume are broadcast as ApplicationStateChangedMessage.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.SppMobile.Extensions;
using Evritro.Mobile.SppMobile.Interfaces;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Evritro.Mobile.SppMobile.ViewModels;
using Evritro.Mobile.SppMobile.Messages;
using System.Globalization;
using ISecureStorage = Evritro.Mobile.Forms.Core.Interfaces.ISecureStorage;

namespace Evritro.Mobile.SppMobile
{
    /// <summary>
    /// Defines the <see cref="SppMobileApp" />.
    /// </summary>
    public partial class SppMobileApp : Application, IEvritroApplication
    {
        private readonly IMessengerService _messenger;
        private readonly INavigator _navigator;
        private readonly ILogger _logger;
        private readonly IResourceModule _resources;
        private readonly IRegistrationService _registrationService;
        private readonly ILocalize _localizeService;
        private readonly ICustomerSettingsService _customerSettingsService;
        private readonly ServiceProxy.Interfaces.IServerSettings _serverSettings;
        /// <summary>
        /// Marker written to secure storage after a successful registration; IsFirstLaunch compares
        /// the stored value to this string exactly.
        /// </summary>
        private readonly string MinimumRegistrationVersion = "1.0.71";
        private readonly string MinimumRegistrationVersionKey = "minimum_registration_version";
        private readonly ISecureStorage _secureStorage;
        /// <summary>
        /// The view model of the current root navigation, kept so it can be cleaned up before being
        /// replaced or when the app stops.
        /// </summary>
        private IViewModel _mainPageViewModel;

        public SppMobileApp(
            INavigator navigator,
            IMessengerService messenger,
            ILogger<SppMobileApp> logger,
            IResourceModule resourceModule,
            IVersionTracking vt,
            ISecureStorage secureStorage,
            IRegistrationService registrationService,
            IVibration v,
            ILocalize localizationService,
            ICustomerSettingsService customerSettingsService,
            ServiceProxy.Interfaces.IServerSettings serverSettings)
        {
            _messenger = messenger;
            _navigator = navigator;
            _logger = logger;
            _resources = resourceModule;
            _registrationService = registrationService;
            _localizeService = localizationService;
            _customerSettingsService = customerSettingsService;
            _secureStorage = secureStorage;
            _serverSettings = serverSettings;
            InitializeComponent();
            // Runs after InitializeComponent and before the message subscriptions, so a mismatched
            // marker clears stored data before any registration message can write to it.
            if(IsFirstLaunch())
            {
                _logger.LogDebug("First launch of SppMobileApp detected. Cleaning secure storage.");
                RemoveSecureStore();
            }
            // The locale is set only on iOS and Android; other platforms keep their default
            // culture.
            if (DeviceInfo.Platform == DevicePlatform.iOS || DeviceInfo.Platform == DevicePlatform.Android)
            {                
                CultureInfo ci = _localizeService.GetCurrentCultureInfo();
                _localizeService.SetLocale(ci);
            }

            _messenger.Subscribe(this, RegistrationSuccessfulMessage.MessageId, new Action<RegistrationSuccessfulMessage>(RegistrationSucceeded));
            // A reset message drops its payload and calls ResetApplication.
            _messenger.Subscribe(this, ApplicationResetMessage.MessageId, new Action<ApplicationResetMessage>(msg => ResetApplication())); ;
            _logger.LogDebug("Application constructor called.");
        }

        private void RegistrationSucceeded(RegistrationSuccessfulMessage message)
        {
            _logger.LogDebug("Registration successfully completed. Beginning main workflow.");
            // Writing the marker makes IsFirstLaunch return false on later launches, so this
            // registration's stored data is kept.
            _secureStorage.SetProperty(MinimumRegistrationVersionKey, MinimumRegistrationVersion);
            UpdateTheme(true);
            // The old root view model is cleaned up before StartNavigation replaces it.
            _mainPageViewModel?.Cleanup();
            _mainPageViewModel = _navigator.StartNavigation<MainViewModel>();
        }

        private void ResetApplication()
        {
            RemoveSecureStore();
            _mainPageViewModel?.Cleanup();
            // The app returns to the unregistered flow on the same path used at start-up for an
            // unregistered device.
            _mainPageViewModel = _navigator.StartNavigation<UnregisteredViewModel>();
            _logger.LogDebug("Application data cleaned. ");
        }
        
        public void StartApplication()
        {
            _logger.LogDebug("Application Configuration Started");
            
            // Without a resource module, no styles or resources are merged and the method goes
            // straight to navigation.
            if (_resources != null)
            {
                if (Resources == null)
                    Resources = new ResourceDictionary();
                // Width comes from MainDisplayInfo, which MAUI reports in pixels. For example, 720
                // selects the small style, 1080 the general style and 1600 the large style.
                if (DeviceDisplay.MainDisplayInfo.Width <= 750)
                {
                    Resources.MergedDictionaries.Add(SmallDeviceStyle.SharedInstance);
                }
                else if (DeviceDisplay.MainDisplayInfo.Width > 1530)
                {
                    Resources.MergedDictionaries.Add(LargeDevicesStyle.SharedInstance);
                }
                else
                {
                    Resources.MergedDictionaries.Add(GeneralDevicesStyle.SharedInstance);
                }

                // Module resources are added after the size style is merged, so both sets are in
                // place before UpdateTheme overwrites keys by index.
                foreach (var resource in _resources.Resources)
                {
                    Resources.Add(resource.Key, resource.Value);
                }
            }
            _logger.LogDebug("Application configuration completed.");

            // Privacy confirmation is checked first, so it comes before both the registered and
            // the unregistered flow.
            if (PrivacyConfirmationDue)
            {
                _mainPageViewModel = _navigator.StartNavigation<PrivacyViewModel>();
            }
            else if (_registrationService.IsRegistered)
            {
                _logger.LogDebug("Device is already registered. Beginning main workflow");
                UpdateTheme(true);
                _mainPageViewModel = _navigator.StartNavigation<MainViewModel>();
            }
            else
            {
                _logger.LogDebug("Device is not registered. Beginning registration");
                _mainPageViewModel = _navigator.StartNavigation<UnregisteredViewModel>();
            }
        }

        /// <summary>
        /// Whether the privacy notice must be confirmed before anything else; the platform
        /// application decides, as only it knows whether its brand shows the notice.
        /// </summary>
        protected virtual bool PrivacyConfirmationDue => false;

        /// <summary>
        /// Forwards the interface call to the protected override, so callers of the interface also
        /// trigger the Resuming broadcast.
        /// </summary>
        void IEvritroApplication.OnResume() => OnResume();

        public void StopApplication()
        {
            // Only cleans up; the field keeps its reference.
            _mainPageViewModel?.Cleanup();
        }

        protected override void OnSleep()
        {
            base.OnSleep();

            // Subscribers get the Sleeping state after the base class has handled sleep.
            _logger.LogDebug("OnSLeep");

            _messenger.Send(
                new ApplicationStateChangedMessage(this, ApplicationState.Sleeping),
                ApplicationStateChangedMessage.MessageId);
        }

        protected override void OnResume()
        {
            base.OnResume();

            _logger.LogDebug("OnResume");

            _messenger.Send(
                new ApplicationStateChangedMessage(this, ApplicationState.Resuming),
                ApplicationStateChangedMessage.MessageId);
        }

        /// <summary>
        /// Updates the application theme based on the ThemeResponse stored in settings service.
        /// </summary>
        private void UpdateTheme(bool includeSettingsUpdate)
        {
            // The cached theme is read before any refresh, so this call applies whatever theme was
            // cached earlier.
            var theme = _customerSettingsService.GetCachedTheme();

            if (theme?.Mobile != null)
            {
                foreach (var resource in theme.Mobile)
                {
                    // Indexer assignment overwrites any resource with the same key, so theme
                    // values replace style and module values.
                    Resources[resource.Key] = resource.Value.ToResourceValue();
                }
            }

            if (includeSettingsUpdate)
            {
                // The settings refresh runs on the thread pool without being awaited; the caller
                // goes on to navigation at once.
                Task.Run(async () =>
                {
                    try
                    {
                        await _customerSettingsService.UpdateSettingsAsync();
                    }
                    catch(Exception ex)
                    {
                        // Errors are logged here so a failed refresh does not escape the unawaited
                        // task.
                        _logger.LogError(ex, ex.Message);
                    }
                });
            }
        }

        private bool IsFirstLaunch()
        {
            var minimumRegistrationVersionStored = _secureStorage.GetProperty(MinimumRegistrationVersionKey);
            // A missing marker or a different one both count as a first launch. For example, a
            // stored "1.0.70" differs from "1.0.71", so the method returns true and the
            // constructor clears storage.
            return (string.IsNullOrEmpty(minimumRegistrationVersionStored) || minimumRegistrationVersionStored != MinimumRegistrationVersion);            
        }

        private void RemoveSecureStore()
        {
            // Both values are read before Delete and written back afterward, so they are kept
            // across the clear.
            var previousPrivacyVersion = _serverSettings.PrivacyConfirmVersion;
            var previousCloudEnvironment = _serverSettings.CloudEnvironment;
            _secureStorage.Delete();
            _serverSettings.CloudEnvironment = previousCloudEnvironment;
            _serverSettings.PrivacyConfirmVersion = previousPrivacyVersion;
            // LastUpdated is reset to the earliest possible DateTime value.
            _serverSettings.LastUpdated = DateTime.MinValue;
        }
    }
}
