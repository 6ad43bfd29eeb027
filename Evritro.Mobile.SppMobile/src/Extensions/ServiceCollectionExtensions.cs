using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Extensions;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.Localization;
using Evritro.Mobile.SppMobile.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;

namespace Evritro.Mobile.SppMobile.Extensions
{
    /// <summary>
    /// Extensions for Dependency Injection
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the shared app's services, its view models and its pages. Platform services
        /// registered before this call (localization, permissions, Essentials) are kept.
        /// </summary>
        /// <param name="services">The services.</param>
        /// <returns>IServiceCollection.</returns>
        public static IServiceCollection ConfigureSppMobile(this IServiceCollection services)
        {
            // Strings: the brand's resources first, then the shared StringResources.
            services.AddLocalization();
            services.AddSingleton<IPostConfigureOptions<BrandStringLocalizeOptions>, ConfigureBrandStringLocalizeOptions>();
            services.AddSingleton<IBrandStringLocalizer, BrandStringLocalizer>();
            services.TryAddSingleton<ILocalize, LocalizationService>();

            // Registration and settings
            services.AddSingleton<IRegistrationService, RegistrationService>();
            services.AddSingleton<ICustomerSettingsService, CustomerSettingsService>();
            services.AddSingleton<IQrCodeParser, QrCodeParser>();
            services.AddSingleton<IStatusService, StatusService>();

            // Device
            services.AddSingleton<IPermissionChecker, PermissionChecker>();
            services.TryAddSingleton<IPermissions, PermissionsService>();
            services.TryAddSingleton<IVibration>(_ => Vibration.Default);
            services.TryAddSingleton<IVersionTracking>(_ => VersionTracking.Default);

            // Pages and their view models, found by their [View] and [ViewModel] attributes.
            var assembly = typeof(ServiceCollectionExtensions).Assembly;
            services.RegisterServicesFromAssemblyByAttribute(assembly, typeof(ViewAttribute));
            services.RegisterServicesFromAssemblyByAttribute(assembly, typeof(ViewModelAttribute));

            return services;
        }
    }
}
