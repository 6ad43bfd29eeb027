// Stands in for the Android host: Android.Provider (secure settings), Android.Util (logcat),
// Android.Webkit (the MIME type map) and Android.Security.Keystore of Mono.Android.
using System;
using System.Security.Cryptography;
using System.Text;
using Android.Content;
using Android.Host.Stubs;

namespace Android.Provider
{
    public sealed class Settings
    {
        public sealed class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>
            /// Only AndroidId is known: 16 hex digits, stable for this machine and app as on Android 8+
            /// (one id per device and app signer). Other names give null.
            /// </summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                if (name != AndroidId)
                {
                    return null;
                }

                var hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + InstalledPackage.Name));
                return Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
            }
        }
    }
}

namespace Android.Util
{
    /// <summary>
    /// Logcat: each line goes to standard error as "[logcat X/tag] message".
    /// </summary>
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            return Write("D", tag, msg);
        }

        public static int Error(string tag, string msg)
        {
            return Write("E", tag, msg);
        }

        private static int Write(string priority, string tag, string msg)
        {
            var line = $"[logcat {priority}/{tag}] {msg}";
            Console.Error.WriteLine(line);
            return line.Length;
        }
    }
}

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        private MimeTypeMap()
        {
        }

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>
        /// The MIME type for a file extension without its dot, e.g. "pdf" gives "application/pdf";
        /// null when the extension is empty or unknown.
        /// </summary>
        public string GetMimeTypeFromExtension(string extension)
        {
            if (string.IsNullOrEmpty(extension))
            {
                return null;
            }

            return MimeTypes.TryGetMimeType("file." + extension.ToLowerInvariant(), out var mimeType) ? mimeType : null;
        }
    }
}

namespace Android.Security.Keystore
{
    public sealed class KeyGenParameterSpec : Java.Lang.Object
    {
    }
}
