/*
 * Builds a generic host for the mobile app and hands back only its service provider. Host
 * configuration points the content root at the app data directory. App configuration reads an
 * embedded JSON settings resource when the assembly carries one. The service and logging steps
 * each combine a caller-supplied platform callback with shared setup.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Extensions;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Mobile.SppMobile.Extensions;
using Microsoft.Maui.Storage;

namespace Evritro.Mobile.SppMobile
{
    /// <summary>
    /// Defines the <see cref="Startup" />.
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// Defines our default static Init method.
        /// </summary>
        /// <param name="nativeConfigureServices">
        /// The nativeConfigureServices.
        /// </param>
        /// <param name="nativeConfigureLogging">
        /// The nativeConfigureLogging.
        /// </param>
        /// <returns>
        /// The <see cref="IServiceProvider"/>.
        /// </returns>
        public static IServiceProvider Init(Action<HostBuilderContext, IServiceCollection> nativeConfigureServices,
            Action<ILoggingBuilder> nativeConfigureLogging)
        {
            var builder = new HostBuilder()
                .ConfigureHostConfiguration(c => { c.AddCommandLine(new string[] { $"ContentRoot={FileSystem.AppDataDirectory}" }); })
                .ConfigureAppConfiguration((ctx, config) => {
                    // The name must match the embedded resource's manifest name exactly, or
                    // settings are silently skipped.
                    Stream appsettings = GetSettingsStream(
                        "Evritro.Mobile.SppMobile.appsettings.json");
                    // A missing resource yields null, so the app runs with no JSON configuration
                    // rather than failing.
                    if (appsettings != null)
                    {
                        config.AddJsonStream(appsettings);
                    }
                })
                .ConfigureServices((c, x) =>
                {
                    // Platform registrations go first, and the default container resolves a single
                    // service to its last registration, so shared ones added next take precedence.
                    nativeConfigureServices(c, x);
                    ConfigureServices(c, x);
                })
                .ConfigureLogging((hostingContext, logging) =>
                {
                    logging.AddConfiguration(hostingContext.Configuration.GetSection("Logging"));
                    // Runs after the Logging section is applied, so platform providers are added
                    // on top of the configured filters.
                    nativeConfigureLogging(logging);
                });
            var host = builder.Build();
            // The host object itself is not kept, and callers get only the root provider.
            return host.Services;
        }

        /// <summary>
        /// The ConfigureServices.
        /// </summary>
        /// <param name="ctx">
        /// The ctx.
        /// </param>
        /// <param name="services">
        /// The services.
        /// </param>
        private static void ConfigureServices(HostBuilderContext ctx,
            IServiceCollection services)
        {
            services.AddOptions()
                .ConfigureCoreServices()
                .ConfigureServiceProxy()
                .ConfigureSppMobile();
        }

        /// <summary>
        /// The GetSettingsStream.
        /// </summary>
        /// <param name="filename">
        /// The filename.
        /// </param>
        /// <returns>
        /// The <see cref="Stream"/>.
        /// </returns>
        private static Stream GetSettingsStream(string filename)
        {
            // The resource stream is disposed on leaving this block, hence the copy into memory.
            using (Stream stream = Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(filename))
            {
                if (stream is null)
                    return null;

                MemoryStream ms = new MemoryStream();
                stream.CopyTo(ms, 89120);
                // Rewinds so the JSON provider reads from the start rather than the end of the
                // copied data.
                ms.Position = 0;
                return ms;
            }
        }
    }
}
