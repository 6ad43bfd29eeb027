// Stands in for the Android host: Android.Content (+ .PM, .Res), Android.Net and Android.Graphics
// of Mono.Android: contexts, intents with their data and extras, the installed package's identity,
// colours.
using System;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    /// <summary>
    /// Base of activities, services and the application. The installed package is the assembly that
    /// holds the application class (or, before one exists, the first context made).
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        private static Context _packageContext;
        private static NotificationManager _notificationManager;

        protected Context()
        {
            if (_packageContext == null || this is Application)
            {
                _packageContext = this;
            }
        }

        protected Context(IntPtr handle, JniHandleOwnership transfer) : this()
        {
        }

        internal static Context PackageContext => _packageContext;

        public virtual string PackageName => InstalledPackage.Name;

        public virtual ApplicationInfo ApplicationInfo => new ApplicationInfo();

        public virtual PackageManager PackageManager => new PackageManager();

        public virtual ContentResolver ContentResolver => new ContentResolver();

        /// <summary>
        /// Returns the notification manager for NotificationService, and null for any other service.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            if (name == NotificationService)
            {
                return _notificationManager ??= new NotificationManager();
            }

            return null;
        }
    }

    public class ContentResolver : Java.Lang.Object
    {
    }

    /// <summary>
    /// What to start (an activity type), how (flags) and with which extras.
    /// </summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        private Bundle _extras;

        public Intent()
        {
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        internal Type ComponentType { get; }

        public ActivityFlags Flags { get; set; }

        public Android.Net.Uri Data { get; private set; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        /// <summary>
        /// A copy of the extras, or null when none were put.
        /// </summary>
        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public bool HasExtra(string name)
        {
            return _extras != null && _extras.ContainsKey(name);
        }

        public Intent PutExtra(string name, string value)
        {
            _extras ??= new Bundle();
            _extras.PutString(name, value);
            return this;
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        SingleTop = 0x20000000,
    }

    public enum DialogButtonType
    {
        Positive = -1,
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    /// <summary>
    /// Identity of the installed package, read from the assembly of the package context.
    /// </summary>
    internal static class InstalledPackage
    {
        private static Assembly Assembly => (Context.PackageContext?.GetType() ?? typeof(Context)).Assembly;

        public static string Name => Assembly.GetName().Name.ToLowerInvariant();

        public static string Label =>
            Assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? Assembly.GetName().Name;

        /// <summary>
        /// The informational version without its "+metadata" suffix, e.g. "1.0.0".
        /// </summary>
        public static string VersionName =>
            Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion.Split('+')[0]
            ?? Assembly.GetName().Version?.ToString(3);
    }
}

namespace Android.Net
{
    /// <summary>
    /// An address, e.g. the data of an intent that a browser redirect starts.
    /// </summary>
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string _uriString;

        private Uri(string uriString)
        {
            _uriString = uriString;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return _uriString;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
        Density = 0x1000,
    }

    public enum LaunchMode
    {
        SingleTop = 1,
        SingleTask = 2,
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName => InstalledPackage.Name;

        public Java.Lang.ICharSequence NonLocalizedLabel => new Java.Lang.String(InstalledPackage.Label);
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName => InstalledPackage.Name;

        public string VersionName => InstalledPackage.VersionName;
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// Only this app's own package is installed on the device stand-in; other names give null.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return packageName == InstalledPackage.Name ? new PackageInfo() : null;
        }
    }
}

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        private ColorStateList(int defaultColor)
        {
            DefaultColor = defaultColor;
        }

        public int DefaultColor { get; }

        public static ColorStateList ValueOf(Android.Graphics.Color color)
        {
            return new ColorStateList(color.ToArgb());
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            _argb = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public int ToArgb()
        {
            return _argb;
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }
}
