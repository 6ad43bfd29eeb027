// Stands in for the Android host: the Android-only members of .NET MAUI (the Android application
// and activity bases, the web authenticator callback activity, Platform.CurrentActivity/AppContext,
// the Android platform view of handlers) and of MAUI's Controls.Compatibility package, which the
// plain net10.0 MAUI assemblies lack.
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
    /// <summary>
    /// The Android application of a MAUI app: on create it builds the MauiApp and resolves the MAUI
    /// application from its services.
    /// </summary>
    public abstract class MauiApplication : global::Android.App.Application, IPlatformApplication
    {
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
        {
            IPlatformApplication.Current = this;
        }

        public IServiceProvider Services { get; protected set; }

        public IApplication Application { get; protected set; }

        protected abstract MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            var mauiApp = CreateMauiApp();
            Services = mauiApp.Services;
            Application = Services.GetRequiredService<IApplication>();
            base.OnCreate();
        }
    }

    public class MauiAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
    }
}

namespace Microsoft.Maui.Authentication
{
    /// <summary>
    /// Receives the browser's redirect at the end of a web sign-in, hands it to the web
    /// authenticator that waits for it, and finishes.
    /// </summary>
    public abstract class WebAuthenticatorCallbackActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            (WebAuthenticator.Default as global::Android.Host.Stubs.IWebAuthenticatorCallback)?.OnResumeCallback(Intent);
            Finish();
        }
    }
}

namespace Android.Host.Stubs
{
    /// <summary>
    /// The Android member of MAUI's IPlatformWebAuthenticatorCallback, which the net10.0 interface
    /// lacks: the web authenticator takes the redirect intent that its callback activity received.
    /// </summary>
    public interface IWebAuthenticatorCallback
    {
        bool OnResumeCallback(Intent intent);
    }
}

namespace Microsoft.Maui.ApplicationModel
{
    public static class AndroidPlatformExtensions
    {
        extension(Platform)
        {
            /// <summary>
            /// The activity last created or resumed and not yet destroyed; null when none.
            /// </summary>
            public static Activity CurrentActivity => Activity.Current;

            public static Context AppContext => global::Android.App.Application.Context;
        }
    }
}

namespace Microsoft.Maui.Handlers
{
    /// <summary>
    /// On Android a handler's PlatformView is an Android view; on plain net10.0 it is typed object.
    /// This gives it the Android view's BackgroundTintList.
    /// </summary>
    public static class AndroidPlatformViewExtensions
    {
        extension(object platformView)
        {
            public ColorStateList BackgroundTintList
            {
                get => (platformView as global::Android.Views.View)?.BackgroundTintList;
                set
                {
                    if (platformView is global::Android.Views.View view)
                    {
                        view.BackgroundTintList = value;
                    }
                }
            }
        }
    }
}

namespace Microsoft.Maui.Controls.Compatibility.Platform.Android
{
    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Microsoft.Maui.Graphics.Color self)
        {
            return new global::Android.Graphics.Color(
                (byte)(byte.MaxValue * self.Red),
                (byte)(byte.MaxValue * self.Green),
                (byte)(byte.MaxValue * self.Blue),
                (byte)(byte.MaxValue * self.Alpha));
        }
    }
}

namespace Microsoft.Maui.Controls.Compatibility.Hosting
{
    public static class AppHostBuilderExtensions
    {
        /// <summary>
        /// Turns on the legacy layouts (RelativeLayout and its constraints) that the app's pages
        /// build; MAUI keeps the switch internal. The app uses no compatibility renderers.
        /// </summary>
        public static MauiAppBuilder UseMauiCompatibility(this MauiAppBuilder builder)
        {
            typeof(Microsoft.Maui.Controls.Application).Assembly
                .GetType("Microsoft.Maui.Controls.Hosting.CompatibilityCheck")!
                .GetMethod("UseCompatibility", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)!
                .Invoke(null, null);
            return builder;
        }
    }
}
