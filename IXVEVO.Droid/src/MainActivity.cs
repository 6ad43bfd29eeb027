/*
 * Launcher activity, portrait-only with a splash theme, that adds this app's service registrations
 * to the host its base class builds and adds no logging of its own.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using Evritro.Mobile.Forms.Core.Interfaces;
using SppMobile.Common.Platforms.Droid;

using AndroidX.AppCompat.App;

namespace IXVEVO.Droid
{
    /// <summary>
    /// Listed changes go to the running activity instead of recreating it; SingleTop reuses an
    /// instance already on top.
    /// </summary>
    [Activity(MainLauncher = true,
        ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Maui.SplashTheme",
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation |
    ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density,
        LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : BaseMainActivity
    {
        protected override void ConfigNativeLogging(ILoggingBuilder builder) { }
        protected override void ConfigNativeServices(HostBuilderContext ctx, IServiceCollection services)
        {
            services.ConfigNativeServices();
        }
    }
}
