// Stands in for the Android host: Android.OS of Mono.Android (bundles, the platform version and
// file descriptors of documents handed to the app).
using System.Collections.Generic;
using System.IO;

namespace Android.OS
{
    /// <summary>
    /// A key/value holder, as used for intent extras and saved state.
    /// </summary>
    public sealed class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public Bundle()
        {
        }

        public Bundle(Bundle bundle)
        {
            if (bundle != null)
            {
                _values = new Dictionary<string, string>(bundle._values);
            }
        }

        public bool ContainsKey(string key)
        {
            return _values.ContainsKey(key);
        }

        public void PutString(string key, string value)
        {
            _values[key] = value;
        }

        public string GetString(string key)
        {
            return _values.TryGetValue(key, out var value) ? value : null;
        }

        /// <summary>
        /// Returns defaultValue when the key is missing or holds null.
        /// </summary>
        public string GetString(string key, string defaultValue)
        {
            return GetString(key) ?? defaultValue;
        }
    }

    public sealed class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The version this device stand-in reports: Android 14.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake;

            public static string Release => "14";
        }
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        M = 23,
        N = 24,
        UpsideDownCake = 34,
    }

    /// <summary>
    /// An open file handed to the app, here over a .NET stream. Closing it more than once is allowed.
    /// </summary>
    public class ParcelFileDescriptor : Java.Lang.Object
    {
        private readonly Stream _stream;

        /// <summary>
        /// The host side (the print spooler stand-in) hands a document over this way.
        /// </summary>
        public ParcelFileDescriptor(Stream stream)
        {
            _stream = stream;
        }

        public void Close()
        {
            _stream.Dispose();
        }

        /// <summary>
        /// Reads the descriptor's file and closes the descriptor when closed.
        /// </summary>
        public class AutoCloseInputStream : Java.IO.InputStream
        {
            private readonly ParcelFileDescriptor _descriptor;

            public AutoCloseInputStream(ParcelFileDescriptor descriptor) : base(descriptor._stream)
            {
                _descriptor = descriptor;
            }

            public override void Close()
            {
                _descriptor.Close();
            }
        }
    }
}
