// Stands in for the Android device's platform services that .NET MAUI Essentials leave to the
// platform on plain net10.0: preferences and secure storage (files under the app data folder), app
// and device info, the screen, connectivity, clipboard, browser and launcher (they print the address
// they open), version tracking, vibration, the file system and the web authenticator (it follows the
// sign-in stand-in's redirects back to the app's callback address).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Authentication;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace Launcher
{
    /// <summary>
    /// The device's platform services, installed into MAUI Essentials at start.
    /// </summary>
    public sealed class PlatformServices : IPreferences, ISecureStorage, IAppInfo, IDeviceInfo, IDeviceDisplay,
        IConnectivity, IClipboard, IBrowser, ILauncher, IVersionTracking, IVibration, IFileSystem, IWebAuthenticator, Android.Host.Stubs.IWebAuthenticatorCallback
    {
        private readonly string _dataDirectory;
        private readonly Assembly _app;
        private readonly FileStore _preferences;
        /// <summary>
        /// Secure storage is a plain JSON file in the app data folder here, whereas MAUI on Android
        /// encrypts stored values with a key kept in the Android Keystore.
        /// </summary>
        private readonly FileStore _secure;
        private string _clipboard;
        private List<string> _versions;
        private List<string> _builds;
        private bool _firstLaunchEver;
        private TaskCompletionSource<WebAuthenticatorResult> _callback;

        public PlatformServices(string dataDirectory, Assembly app)
        {
            _dataDirectory = dataDirectory;
            _app = app;
            Directory.CreateDirectory(Path.Combine(dataDirectory, "cache"));
            _preferences = new FileStore(Path.Combine(dataDirectory, "preferences.json"));
            _secure = new FileStore(Path.Combine(dataDirectory, "secure-storage.json"));
        }

        /// <summary>
        /// Called by the web authenticator once the browser reached the callback address: Android hands
        /// that address to the app's callback activity, which completes the sign-in.
        /// </summary>
        public Action<Uri> DeliverCallback { get; set; }

        public Action<string> Print { get; set; } = Console.WriteLine;

        public void Install()
        {
            Set(typeof(Preferences), "SetDefault", this);
            Set(typeof(SecureStorage), "SetDefault", this);
            Set(typeof(AppInfo), "SetCurrent", this);
            Set(typeof(DeviceInfo), "SetCurrent", this);
            Set(typeof(DeviceDisplay), "SetCurrent", this);
            Set(typeof(Connectivity), "SetCurrent", this);
            Set(typeof(Clipboard), "SetDefault", this);
            Set(typeof(Browser), "SetDefault", this);
            Set(typeof(Microsoft.Maui.ApplicationModel.Launcher), "SetDefault", this);
            Set(typeof(VersionTracking), "SetDefault", this);
            Set(typeof(Vibration), "SetDefault", this);
            Set(typeof(FileSystem), "SetCurrent", this);
            Set(typeof(WebAuthenticator), "SetDefault", this);
            Track();
        }

        private static void Set(Type essential, string method, object implementation)
        {
            // MAUI keeps the setters of its platform implementations internal.
            essential.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!
                .Invoke(null, new[] { implementation });
        }

        // Preferences and secure storage

        public bool ContainsKey(string key, string sharedName) => _preferences.Get(Shared(key, sharedName)) != null;

        public void Remove(string key, string sharedName) => _preferences.Remove(Shared(key, sharedName));

        /// <summary>
        /// Each shared name is only a key prefix here, so Clear with a null shared name removes
        /// every key, shared ones included; on Android each shared name is its own preferences
        /// file, and Clear with null empties only the default one.
        /// </summary>
        public void Clear(string sharedName) => _preferences.Clear(sharedName == null ? null : sharedName + "/");

        public void Set<T>(string key, T value, string sharedName)
        {
            var text = value is DateTime date ? date.ToBinary().ToString(CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
            if (value == null) _preferences.Remove(Shared(key, sharedName));
            else _preferences.Set(Shared(key, sharedName), text);
        }

        public T Get<T>(string key, T defaultValue, string sharedName)
        {
            var text = _preferences.Get(Shared(key, sharedName));
            if (text == null) return defaultValue;
            if (typeof(T) == typeof(DateTime)) return (T)(object)DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture));
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static string Shared(string key, string sharedName) => sharedName == null ? key : sharedName + "/" + key;

        public Task<string> GetAsync(string key) => Task.FromResult(_secure.Get(key));

        public Task SetAsync(string key, string value)
        {
            _secure.Set(key, value);
            return Task.CompletedTask;
        }

        bool ISecureStorage.Remove(string key) => _secure.Remove(key);

        public void RemoveAll() => _secure.Clear(null);

        // App, device and screen

        public string PackageName => _app.GetName().Name!.ToLowerInvariant();

        public string Name => _app.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? _app.GetName().Name;

        public string VersionString => Version.ToString(Version.Build >= 0 ? 3 : 2);

        public Version Version => _app.GetName().Version!;

        public string BuildString => Math.Max(Version.Revision, 0).ToString(CultureInfo.InvariantCulture);

        public void ShowSettingsUI() => Print("[device] app settings opened");

        /// <summary>
        /// The theme, device, display and Android version figures below are fixed values here,
        /// where MAUI reads them from the device.
        /// </summary>
        public AppTheme RequestedTheme => AppTheme.Light;

        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;

        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;

        public string Model => "Launcher";

        public string Manufacturer => "Stand-in";

        string IDeviceInfo.Name => Environment.MachineName;

        string IDeviceInfo.VersionString => "14";

        Version IDeviceInfo.Version => new Version(14, 0);

        public DevicePlatform Platform => DevicePlatform.Android;

        public DeviceIdiom Idiom => DeviceIdiom.Phone;

        public DeviceType DeviceType => DeviceType.Virtual;

        public bool KeepScreenOn { get; set; }

        public DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0);

        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }

        // Network, clipboard, browser, launcher, vibration

        /// <summary>
        /// False while the device is in airplane mode (the launcher's network command).
        /// </summary>
        public bool NetworkOn { get; set; } = true;

        public NetworkAccess NetworkAccess => NetworkOn ? NetworkAccess.Internet : NetworkAccess.None;

        public IEnumerable<ConnectionProfile> ConnectionProfiles => NetworkOn ? new[] { ConnectionProfile.WiFi } : Array.Empty<ConnectionProfile>();

        /// <summary>
        /// This event and MainDisplayInfoChanged drop their handlers, so changing NetworkOn raises
        /// nothing; MAUI on Android raises ConnectivityChanged when the network changes.
        /// </summary>
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }

        public bool HasText => _clipboard != null;

        public Task SetTextAsync(string text)
        {
            _clipboard = text;
            ClipboardContentChanged?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        public Task<string> GetTextAsync() => Task.FromResult(_clipboard);

        public event EventHandler<EventArgs> ClipboardContentChanged;

        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            Print("[browser] opens " + uri);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Always true here, whereas MAUI's launcher asks Android whether some activity can handle
        /// the address.
        /// </summary>
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

        public Task<bool> OpenAsync(Uri uri)
        {
            Print("[launcher] opens " + uri);
            return Task.FromResult(true);
        }

        public Task<bool> OpenAsync(OpenFileRequest request)
        {
            Print("[launcher] opens " + request.File?.FullPath);
            return Task.FromResult(true);
        }

        public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);

        public bool IsSupported => true;

        public void Vibrate() => Print("[device] vibrates");

        /// <summary>
        /// The duration is ignored and Cancel does nothing here, whereas Android vibrates for the
        /// given time and Cancel stops it.
        /// </summary>
        public void Vibrate(TimeSpan duration) => Vibrate();

        public void Cancel()
        {
        }

        // Files

        public string CacheDirectory => Path.Combine(_dataDirectory, "cache");

        public string AppDataDirectory => _dataDirectory;

        /// <summary>
        /// Package files come from the program's base folder here, not from the APK's assets as on
        /// Android.
        /// </summary>
        public Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));

        // Version tracking, kept in the preferences as on a phone

        public void Track()
        {
            _versions = ReadHistory("VersionTracking.Versions");
            _builds = ReadHistory("VersionTracking.Builds");
            _firstLaunchEver = _versions.Count == 0;
            if (!_versions.Contains(VersionString)) _versions.Add(VersionString);
            if (!_builds.Contains(BuildString)) _builds.Add(BuildString);
            IsFirstLaunchForCurrentVersion = !ContainsKey("VersionTracking.Last", null) || Get("VersionTracking.Last", "", null) != VersionString;
            IsFirstLaunchForCurrentBuild = IsFirstLaunchForCurrentVersion || Get("VersionTracking.LastBuild", "", null) != BuildString;
            Set("VersionTracking.Versions", string.Join("|", _versions), null);
            Set("VersionTracking.Builds", string.Join("|", _builds), null);
            Set("VersionTracking.Last", VersionString, null);
            Set("VersionTracking.LastBuild", BuildString, null);
        }

        private List<string> ReadHistory(string key) =>
            Get(key, "", null).Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();

        public bool IsFirstLaunchEver => _firstLaunchEver;

        public bool IsFirstLaunchForCurrentVersion { get; private set; }

        public bool IsFirstLaunchForCurrentBuild { get; private set; }

        public string CurrentVersion => VersionString;

        public string CurrentBuild => BuildString;

        public string PreviousVersion => _versions.Count > 1 ? _versions[^2] : null;

        public string PreviousBuild => _builds.Count > 1 ? _builds[^2] : null;

        public string FirstInstalledVersion => _versions.FirstOrDefault();

        public string FirstInstalledBuild => _builds.FirstOrDefault();

        public IReadOnlyList<string> VersionHistory => _versions;

        public IReadOnlyList<string> BuildHistory => _builds;

        public bool IsFirstLaunchForVersion(string version) => CurrentVersion == version && IsFirstLaunchForCurrentVersion;

        public bool IsFirstLaunchForBuild(string build) => CurrentBuild == build && IsFirstLaunchForCurrentBuild;

        // Web sign-in: the browser follows the sign-in service's redirects until it reaches the
        // app's callback address, which Android hands to the app.

        public Task<WebAuthenticatorResult> AuthenticateAsync(WebAuthenticatorOptions options) =>
            AuthenticateAsync(options, CancellationToken.None);

        /// <summary>
        /// Unlike MAUI, which opens a browser tab and waits for the user, this follows plain HTTP
        /// redirects, at most ten, and shows no page to the user. It fails at once unless
        /// DeliverCallback completes the sign-in before returning.
        /// </summary>
        public async Task<WebAuthenticatorResult> AuthenticateAsync(WebAuthenticatorOptions options, CancellationToken token)
        {
            using var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = true });
            var address = options.Url;
            for (var hop = 0; hop < 10; hop++)
            {
                Print("[browser] opens " + address);
                if (address.ToString().StartsWith(options.CallbackUrl.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    // The callback activity hands the address back through OnResumeCallback.
                    var callback = _callback = new TaskCompletionSource<WebAuthenticatorResult>();
                    DeliverCallback?.Invoke(address);
                    return callback.Task.IsCompleted ? callback.Task.Result : throw new TaskCanceledException("No activity of the app took the callback address.");
                }

                using var response = await browser.GetAsync(address, token);
                if (response.Headers.Location == null)
                {
                    // The browser shows the page the sign-in service answered with; the user closes it.
                    Print("[browser] shows " + await response.Content.ReadAsStringAsync(token));
                    throw new TaskCanceledException("The sign-in page answered " + (int)response.StatusCode + " without sending the browser back to the app.");
                }

                address = new Uri(address, response.Headers.Location);
            }

            throw new TaskCanceledException("The sign-in did not come back to the app.");
        }

        public bool OnResumeCallback(Android.Content.Intent intent) =>
            _callback?.TrySetResult(new WebAuthenticatorResult(new Uri(intent.Data.ToString()))) == true;

        /// <summary>
        /// A small key-value file, written on each change.
        /// </summary>
        private sealed class FileStore
        {
            private readonly string _path;
            private readonly Dictionary<string, string> _values;

            public FileStore(string path)
            {
                _path = path;
                _values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                    : new Dictionary<string, string>();
            }

            public string Get(string key)
            {
                lock (_values) return _values.TryGetValue(key, out var value) ? value : null;
            }

            public void Set(string key, string value)
            {
                lock (_values)
                {
                    _values[key] = value;
                    Save();
                }
            }

            public bool Remove(string key)
            {
                lock (_values)
                {
                    var removed = _values.Remove(key);
                    Save();
                    return removed;
                }
            }

            public void Clear(string prefix)
            {
                lock (_values)
                {
                    foreach (var key in _values.Keys.Where(k => prefix == null || k.StartsWith(prefix)).ToList()) _values.Remove(key);
                    Save();
                }
            }

            private void Save() => File.WriteAllText(_path, JsonSerializer.Serialize(_values));
        }
    }
}
