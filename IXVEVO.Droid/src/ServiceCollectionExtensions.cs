/*
 * Registers this app's singleton resources, branding, settings dialog, application object and
 * cloud environment list; the activity, application and print service each call it, and the
 * application entry fails if MAUI's IApplication is not an IEvritroApplication.
 */
using IXVEVO.Droid.Platforms.Android;

using Microsoft.Extensions.DependencyInjection;

using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Cloud;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.SppMobile.Interfaces;

using SppMobile.Common.Platforms.Droid;

namespace IXVEVO.Droid;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection ConfigNativeServices(this IServiceCollection services)
    {
        services.AddSingleton<IResourceModule, HpDroidResources>();
        services.AddSingleton<IBranding, HpBranding>();
        services.AddSingleton<ISettingsDialog, AndroidSettingsDialog>();
        // The activity starts and resumes the app through it.
        services.AddSingleton(sp => (IEvritroApplication)sp.GetRequiredService<Microsoft.Maui.IApplication>());

        // The factory runs only on first resolution; every later request gets the same collection.
        services.AddSingleton<IReadOnlyCollection<ICloudEnvironment>>(_ =>
        {
            return CloudEnvironments.HpInsights;
        });

        return services;
    }
}
