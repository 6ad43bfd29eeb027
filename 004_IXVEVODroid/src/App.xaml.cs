using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.ViewModels;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.SppMobile;
using Evritro.Mobile.SppMobile.Extensions;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.ViewModels;

using Microsoft.Extensions.DependencyInjection;

using Microsoft.Maui;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Handlers;

namespace IXVEVO.Droid;

public partial class App
{
    private readonly IMessengerService _messenger;
    private readonly INavigator _navigator;
    private readonly IResourceModule _resources;
    private readonly IRegistrationService _registrationService;
    private readonly ILocalize _localizeService;
    private readonly ICustomerSettingsService _customerSettingsService;
    private readonly IServerSettings _serverSettings;
    private readonly IMobileSecureStorage _secureStorage;
    private readonly IBranding _brandingService;
    private readonly string MinimumRegistrationVersion = "1.0.71";
    private readonly string MinimumRegistrationVersionKey = "minimum_registration_version";
    private IViewModel? _mainPageViewModel;

    public App(IServiceProvider serviceProvider)
    {
        try
        {
            ISecureStorageMigration? secureStorageMigration;

            _navigator = serviceProvider.GetService<INavigator>()!;
            _registrationService = serviceProvider.GetService<IRegistrationService>()!;
            _brandingService = serviceProvider.GetService<IBranding>()!;
            _serverSettings = serviceProvider.GetService<IServerSettings>()!;
            secureStorageMigration = serviceProvider.GetService<ISecureStorageMigration>();
            // This loads the XAML resources, so it must run before Resources is read or extended
            // below.
            InitializeComponent();

            Microsoft.Maui.Handlers.EntryHandler.Mapper.AppendToMapping("NoUnderline", (h, v) =>
            {
                // Set bottom line white
                h.PlatformView.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Colors.White.ToAndroid());
            });

            Microsoft.Maui.Handlers.PickerHandler.Mapper.AppendToMapping("NoUnderline", (h, v) =>
            {
                // Set bottom line white
                h.PlatformView.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Colors.White.ToAndroid());
            });

            if (Resources == null)
            {
                Resources = new ResourceDictionary();
            }

            // Width is in physical pixels and exactly one size dictionary is merged: 720 gets the
            // small style, 750 is still small, 1080 gets the general style, 1530 is still general,
            // and 1600 gets the large style.
            if (DeviceDisplay.MainDisplayInfo.Width <= 750)
            {
                Resources.MergedDictionaries.Add(SmallDeviceStyle.SharedInstance);
            }
            else if(DeviceDisplay.MainDisplayInfo.Width > 1530)
            {
                Resources.MergedDictionaries.Add(LargeDevicesStyle.SharedInstance);
            } else
            {
              Resources.MergedDictionaries.Add(GeneralDevicesStyle.SharedInstance);
            }

            // Migration runs before the start-page checks below read any settings. It is skipped
            // when no migration service is registered.
            if (secureStorageMigration != null)
            {
                secureStorageMigration.Migrate();
            }
            // The version is joined with the build, e.g. version "2.3" and build "45" give
            // "2.3.45".
            string currentVersionIdentifier = string.Format($"{VersionTracking.CurrentVersion}.{VersionTracking.CurrentBuild}");

            // The privacy check comes first, so every new version or build shows the privacy
            // screen again, even on a registered device.
            if (_brandingService.EnabledPrivacyDialog && _serverSettings.PrivacyConfirmVersion != currentVersionIdentifier)
            {
                _mainPageViewModel = _navigator.StartNavigation<PrivacyViewModel>();
            }
            else if (_registrationService.IsRegistered)
            {
                _mainPageViewModel = _navigator.StartNavigation<MainViewModel>();
            }
            else
            {
                _mainPageViewModel = _navigator.StartNavigation<UnregisteredViewModel>();
            }
        }
        catch (Exception ex)
        {
        }
    }
}
