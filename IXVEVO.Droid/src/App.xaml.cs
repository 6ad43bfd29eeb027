/*
 * Builds the Android app object: the constructor resolves its services from the dependency
 * container, hands most of them to the base class and keeps several in fields. It then loads the
 * XAML, registers native styling for text entries and pickers, makes sure a resource dictionary
 * exists and runs the secure-storage migration when one is registered. Any exception in these
 * steps goes to debug output and is rethrown. PrivacyConfirmationDue decides whether the privacy
 * screen must be shown, using the branding flag and the last confirmed version.
 */
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.ViewModels;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.SppMobile;
using Evritro.Mobile.SppMobile.Extensions;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.ViewModels;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using Microsoft.Maui;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Handlers;
using ISecureStorage = Evritro.Mobile.Forms.Core.Interfaces.ISecureStorage;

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
    private readonly ISecureStorage _secureStorage;
    private readonly IBranding _brandingService;
    private readonly string MinimumRegistrationVersion = "1.0.71";
    private readonly string MinimumRegistrationVersionKey = "minimum_registration_version";
    private IViewModel? _mainPageViewModel;

    /// <summary>
    /// GetService returns null for an unregistered service, and the null-forgiving operator only
    /// silences the warning, so a missing dependency reaches the base constructor as null instead
    /// of failing here.
    /// </summary>
    public App(IServiceProvider serviceProvider)
        : base(serviceProvider.GetService<INavigator>()!,
               serviceProvider.GetService<IMessengerService>()!,
               serviceProvider.GetService<ILogger<SppMobileApp>>()!,
               serviceProvider.GetService<IResourceModule>()!,
               serviceProvider.GetService<IVersionTracking>()!,
               serviceProvider.GetService<ISecureStorage>()!,
               serviceProvider.GetService<IRegistrationService>()!,
               serviceProvider.GetService<IVibration>()!,
               serviceProvider.GetService<ILocalize>()!,
               serviceProvider.GetService<ICustomerSettingsService>()!,
               serviceProvider.GetService<IServerSettings>()!)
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

            // AppendToMapping changes the shared Entry handler mapper, so every Entry whose
            // handler maps after this gets a white background tint on Android, not just those on
            // one page.
            Microsoft.Maui.Handlers.EntryHandler.Mapper.AppendToMapping("NoUnderline", (h, v) =>
            {
                // Set bottom line white
                h.PlatformView.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Colors.White.ToAndroid());
            });

            // Pickers get the same white tint through their own shared mapper, since the Entry
            // mapping does not reach them.
            Microsoft.Maui.Handlers.PickerHandler.Mapper.AppendToMapping("NoUnderline", (h, v) =>
            {
                // Set bottom line white
                h.PlatformView.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Colors.White.ToAndroid());
            });

            // The null check lets the code below rely on Resources existing even when the XAML
            // defines no resource dictionary.
            if (Resources == null)
            {
                Resources = new ResourceDictionary();
            }

            // Migration runs before the start-page checks below read any settings. It is skipped
            // when no migration service is registered.
            if (secureStorageMigration != null)
            {
                secureStorageMigration.Migrate();
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex);
            // A bare throw keeps the original stack trace, and the app still fails to start after
            // the debug output is written.
            throw;
        }
    }

    /// <summary>
    /// The privacy check comes first, so every new version or build shows the privacy screen
    /// again, even on a registered device.
    /// </summary>
    protected override bool PrivacyConfirmationDue
    {
        get
        {
            // The version is joined with the build, e.g. version "2.3" and build "45" give
            // "2.3.45".
            string currentVersionIdentifier = $"{VersionTracking.CurrentVersion}.{VersionTracking.CurrentBuild}";
            // If the dialog is enabled and the stored version is "2.3.44" while the current one is
            // "2.3.45", this returns true. If both are "2.3.45", it returns false. With the dialog
            // disabled, it is always false.
            return _brandingService.EnabledPrivacyDialog && _serverSettings.PrivacyConfirmVersion != currentVersionIdentifier;
        }
    }
}
