using Evritro.Mobile.Forms.Core.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using MonkeyCache;
using MonkeyCache.FileStore;
using SppMobile.Common.Android.Platforms.Android;
using ISecureStorage = Evritro.Mobile.Forms.Core.Interfaces.ISecureStorage;

namespace SppMobile.Common.Platforms.Droid;

/// <summary>
/// Extensions for Dependency Injection
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers what the Android side provides: the secure storage and the migration of the
    /// previous version's store into it, the device info, the application settings and the cache
    /// barrel. Used by the app and by the print service's own host.
    /// </summary>
    public static IServiceCollection ConfigDroidCommon(this IServiceCollection services)
    {
        services.AddSingleton<ISecureStorage, MobileSecureStorage>();
        services.AddSingleton<ISecureStorageMigration, SecureStoreMigration>();
        services.AddSingleton<IDeviceInfoManager, DeviceInfoManager>();

        services.TryAddSingleton<IPreferences>(_ => Preferences.Default);
        services.AddSingleton<IApplicationSettings, ApplicationSettings>();

        // Resolved on first use, after Barrel.ApplicationId has been set from the brand.
        services.AddSingleton<IBarrel>(_ => Barrel.Current);

        return services;
    }
}
