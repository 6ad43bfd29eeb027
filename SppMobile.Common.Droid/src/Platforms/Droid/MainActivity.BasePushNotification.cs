/*
 * Acts as the base launcher activity: it starts the shared application, installs an SSL
 * certificate callback controlled by server settings, and saves notification ids from intents into
 * Preferences. OnCreate finishes at once when the activity is not the task root. Otherwise it
 * resolves services from the MAUI platform application, sets the cache id and user agent, starts
 * the application, handles the launch intent and starts InitNotification without awaiting it.
 * InitNotification asks for notification permission and creates a channel on API 26+, caches a
 * Firebase token in Preferences and, on registered devices, sends device info. OnDestroy stops the
 * application and clears the static Instance.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Extensions;
using Android.OS;
using Android.Widget;
using Firebase;
using Firebase.Messaging;
using Java.Net;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using MonkeyCache.FileStore;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.SppMobile.Interfaces;


namespace SppMobile.Common.Platforms.Droid
{
    /// <summary>
    /// With SingleTop, a new intent for the instance already on top goes to OnNewIntent instead of
    /// creating another activity. The listed configuration changes do not recreate the activity.
    /// </summary>
    [Activity( LaunchMode = LaunchMode.SingleTop,
     Theme = "@style/BaseTheme",
     MainLauncher = true,
     ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait,
     ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.UiMode | global::Android.Content.PM.ConfigChanges.ScreenLayout | global::Android.Content.PM.ConfigChanges.SmallestScreenSize | global::Android.Content.PM.ConfigChanges.Density)]
    public abstract class BaseMainActivity : MauiAppCompatActivity
    {
        public IServiceProvider Container { get; protected set; }

        /// <summary>
        /// Set in OnCreate and cleared in OnDestroy.
        /// </summary>
        public static BaseMainActivity Instance { get; protected set; }

        IServerSettings _serverSettings;
        IEvritroApplication _application;
        ILogger _logger;
        IMessengerService _messenger;

        protected abstract void ConfigNativeServices(HostBuilderContext ctx, IServiceCollection services);

        protected abstract void ConfigNativeLogging(ILoggingBuilder builder);

        protected override void OnCreate(Bundle? savedInstanceState)
        {
            // When this is not the task root, base.OnCreate still runs before Finish, and no
            // services, certificate callback or notifications are set up.
            if (!IsTaskRoot)
            {
                base.OnCreate(savedInstanceState);
                Finish();
                return;
            }

            Instance = this;

            // Install custom certificate validator
            ServicePointManager.ServerCertificateValidationCallback += OnValidateCertificate;

            // Services come from the MAUI platform application, not from a container built here.
            IServiceProvider container = IPlatformApplication.Current?.Services!;
            _serverSettings = container.GetRequiredService<IServerSettings>();
            _application = container.GetRequiredService<IEvritroApplication>();
            _logger = container.GetRequiredService<ILogger<BaseMainActivity>>();
            _messenger = container.GetRequiredService<IMessengerService>();
            IRegistrationService regService = container.GetRequiredService<IRegistrationService>();
            IBranding branding = container.GetRequiredService<IBranding>();

            Barrel.ApplicationId = branding.BarrelApplicationId;

            // Setup the default user agent

            var defaultUserAgent = Java.Lang.JavaSystem.GetProperty("http.agent");
            // Builds label/version, for example "Label/1.2", which is appended to the system
            // http.agent after one space.
            var appName = $"{ApplicationInfo?.NonLocalizedLabel}/{PackageManager?.GetPackageInfo(PackageName, 0)?.VersionName}";
            _serverSettings.SetDefaultUserAgent(defaultUserAgent + " " + appName);

            // Read before the application starts and passed to InitNotification.
            bool isRegistered = regService.IsRegistered;

            _application.StartApplication();
            // Handles the launch intent here. Later intents arrive through OnNewIntent.
            HandleIntent(Intent);

            base.OnCreate(savedInstanceState);
            // Not awaited. InitNotification catches its own failures.
            InitNotification(isRegistered);
        }

        protected override void OnResume()
        {
            base.OnResume();
            _application.OnResume();
        }

        protected override void OnNewIntent(Intent? intent)
        {
            base.OnNewIntent(intent);
            HandleIntent(intent);
        }

        void HandleIntent(Intent? intent)
        {
            // Only intents carrying NotificationId change the stored preference, and an absent
            // string value is saved as empty.
            if (intent!.HasExtra("NotificationId"))
            {
                var notificationId = intent.Extras!.GetString("NotificationId", "");
                Preferences.Set("NotificationId", notificationId);
            }
        }

        /// <summary>
        /// When ValidateSsl is off, every certificate is accepted. Otherwise only
        /// SslPolicyErrors.None passes. A combined value such as RemoteCertificateChainErrors with
        /// RemoteCertificateNameMismatch matches no single case, falls to default and is rejected
        /// without a warning.
        /// </summary>
        private bool OnValidateCertificate(object sender, X509Certificate? certificate, X509Chain? chain, SslPolicyErrors sslPolicyErrors)
        {
            bool result = false;

            if (!_serverSettings.ValidateSsl)
            {
                result = true;
            }
            else
            {
                switch (sslPolicyErrors)
                {
                    case SslPolicyErrors.RemoteCertificateChainErrors:
                        _logger.LogWarning("SSL Certificate failed validation due to Chain Errors");
                        return result;
                    case SslPolicyErrors.RemoteCertificateNameMismatch:
                        _logger.LogWarning("SSL Certificate failed validation due to Name Mismatch");
                        return result;
                    case SslPolicyErrors.RemoteCertificateNotAvailable:
                        _logger.LogWarning(
                            "SSL Certificate failed validation due to Remote Certificate Unavailable");
                        return result;
                    case SslPolicyErrors.None:
                        break;
                    default:
                        return result;
                }

                result = true;
            }

            return result;
        }

        private async Task InitNotification(bool isRegistered)
        {
            try
            {
                Firebase.FirebaseApp.InitializeApp(this);

                // Permission and channel setup run only on API 26 or later.
                if (OperatingSystem.IsOSPlatformVersionAtLeast("android", 26))
                {
                    var status = await Permissions.CheckStatusAsync<Permissions.PostNotifications>();
                    if (status != PermissionStatus.Granted)
                    {
                        status = await Permissions.RequestAsync<Permissions.PostNotifications>();
                    }
                    // The channel is created only when permission ends up granted. Token retrieval
                    // below runs either way.
                    if (status == PermissionStatus.Granted)
                    {
                        string notificationChannelId = "print_notification_channel_id";
                        string name = "Print Notification";
                        string description = "Default channel for print job notifications";
                        var importance = NotificationImportance.High;
                        var channel = new NotificationChannel(notificationChannelId, name, importance)
                        {
                            Description = description
                        };

                        // Register the channel with the system; you can't change the importance or other notification behaviors after this.
                        var notificationManager = (NotificationManager)GetSystemService(NotificationService);
                        notificationManager.CreateNotificationChannel(channel);
                    }
                }

                // A stored token is reused. Firebase is asked only when the stored value is empty.
                var token = Preferences.Get("DeviceToken", "");
                if (token.IsNullOrEmpty())
                {
                    token = await GetFirebaseTokenAsync();
                    Preferences.Set("DeviceToken", token);
                }

                // A registered device sends its info with the push token to the data service.
                if (isRegistered)
                {
                    IServiceProvider container = IPlatformApplication.Current?.Services!;
                    // Sends the device info built by IDeviceInfoManager through
                    // IMobileDataService.
                    await container.GetRequiredService<IMobileDataService>().AddUserDeviceInfoAsync(container.GetRequiredService<IDeviceInfoManager>().GetUserDeviceInfo());
                }
            }
            catch
            {
                // Every failure, including a rethrown token error, is caught here and written only
                // to the console.
                Console.Write("fail to initNotification ");
            }
        }

        protected async Task<string> GetFirebaseTokenAsync()
        {
            // Makes up to three attempts, two seconds apart, and the third failure is rethrown to
            // the caller.
            var retryCount = 3;  // Number of retries
            var delay = 2000;    // Delay between retries in milliseconds

            for (var i = 0; i < retryCount; i++)
            {
                try
                {
                    // Fetch the token
                    var result = await FirebaseMessaging.Instance.GetToken();
                    // A null token becomes an empty string. Stored as empty, it makes the next
                    // launch fetch again.
                    return result?.ToString() ?? string.Empty; // Return as a string
                }
                catch (Exception ex)
                {
                    _logger.LogError("Failed to retrieve FCM token: " + ex.Message);
                    if (i == retryCount - 1) // If it's the last retry, throw the exception
                        throw;
                    await Task.Delay(delay); // Wait before retrying
                }
            }

            return string.Empty; // Fallback if all retries fail
        }


        public override void OnBackPressed()
        {
            // Routes back presses through the dispatcher, so any registered back callbacks handle
            // them.
            base.OnBackPressedDispatcher.OnBackPressed();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Null-conditional because _application is never assigned when OnCreate finished
            // early.
            _application?.StopApplication();
            Instance = null!;
        }

    }
}
