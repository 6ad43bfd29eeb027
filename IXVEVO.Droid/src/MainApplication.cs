/*
 * Builds the MAUI app at process start: services are registered in layers ending with this app's
 * own, then the app class, barcode reader, compatibility layer, icon fonts and console logging are
 * wired in. Any setup exception is printed to the console and null is returned instead.
 */
using System;

using Android.App;
using Android.Runtime;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using Microsoft.Maui.Hosting;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Controls.Compatibility.Hosting;
using ZXing.Net.Maui.Controls;
using Evritro.Mobile.Forms.Core.Extensions;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Mobile.ServiceProxy.Cloud;
using Evritro.Mobile.SppMobile.Extensions;

using SppMobile.Common.Platforms.Droid;

namespace IXVEVO.Droid
{
    [global::Android.App.ApplicationAttribute]
    public class MainApplication : MauiApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
        {
        }

        protected override MauiApp CreateMauiApp()
        {
            try
            {
                // Because ConfigNativeServices is added last, a service type it registers again
                // resolves to its registration when a single instance is requested.
                var builder = MauiApp.CreateBuilder();

                // config services
                builder.Services
                    .ConfigureCoreServices()
                    .ConfigDroidCommon()
                    .ConfigureServiceProxy()
                    .ConfigureSppMobile()
                    .ConfigNativeServices()
                    ;

                builder
                .UseMauiApp<App>()
                .UseBarcodeReader()
                .UseMauiCompatibility()
                .ConfigureFonts(fonts =>
                {
                    // The second argument is the alias views use as FontFamily to pick this font.
                    fonts.AddFont("evritro-icomoon.ttf", "evritro-icomoon");
                    fonts.AddFont("IcoMoonUltimate.ttf", "IcoMoon---Ultimate");
                    fonts.AddFont("materialdesignicons-webfont.ttf", "Material Design Icons");
                });

                builder.Logging.AddConsole();

                return builder.Build();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("error: " + ex);
            }

            return null;
        }
    }
}
