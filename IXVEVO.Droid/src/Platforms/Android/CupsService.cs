/*
 * Print service the Android print framework binds to, registering this app's native services ahead
 * of the base class's and adding no logging.
 */
using Android.App;
using Android.Content.PM;
using Android.Print;
using Android.Runtime;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using Evritro.Mobile.Forms.Core.Extensions;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Cloud;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Mobile.SppMobile.Extensions;

using SppMobile.Common.Android.Platforms.Android.Notifications;
using SppMobile.Common.Platforms.Droid;

namespace IXVEVO.Droid.Platforms.Android
{
    /// <summary>
    /// Requiring BIND_PRINT_SERVICE lets only the system bind it; the PrintService filter makes the
    /// print framework list it.
    /// </summary>
    [Service(Label = "IXVEVO Secure Print", Name = "com.hp.ondemand.secureprint.services.CupsService", Permission = "android.permission.BIND_PRINT_SERVICE", Exported = true, Icon = "@mipmap/appicon")]
    [IntentFilter(new[] { "android.printservice.PrintService" })]
    [MetaData("android.printservice.vendor", Value = "IXVEVO Secure Print")]
    public class CupsService : BaseCupsService
    {
        protected override void ConfigServices(HostBuilderContext ctx, IServiceCollection services)
        {
            services.ConfigNativeServices();
            // A type the base call registers again wins over the one added above when a single
            // instance is resolved.
            base.ConfigServices(ctx, services);
        }

        protected override void ConfigLogging(ILoggingBuilder builder)
        {
        }
    }
}
