// Stands in for the Android host: the Java.* part of Mono.Android (java.lang, java.io, java.net,
// java.security) that IXVEVO.Droid and SppMobile.Common.Droid use. The key store and the ciphers
// are in Javax.Crypto.cs.
using System;
using System.Collections.Generic;

namespace Java.Lang
{
    /// <summary>
    /// Base of every Java peer. Here a peer is a plain .NET object.
    /// </summary>
    public class Object : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// Base of the Java exceptions.
    /// </summary>
    public class Exception : System.Exception
    {
        public Exception(string message) : base(message)
        {
        }

        public Exception(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }

    public interface ICharSequence
    {
    }

    /// <summary>
    /// A Java string; ToString gives its text.
    /// </summary>
    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value;
        }

        public override string ToString()
        {
            return _value;
        }
    }

    public static class JavaSystem
    {
        /// <summary>
        /// The system properties of this device; null for a name it does not have.
        /// </summary>
        public static string GetProperty(string name)
        {
            var properties = new Dictionary<string, string>
            {
                ["http.agent"] = $"Dalvik/2.1.0 (Linux; U; Android {Android.OS.Build.VERSION.Release}; {Environment.MachineName})",
            };

            return properties.TryGetValue(name, out var value) ? value : null;
        }
    }
}

namespace Java.IO
{
    /// <summary>
    /// A Java byte input stream over a .NET stream.
    /// </summary>
    public abstract class InputStream : Java.Lang.Object
    {
        private readonly System.IO.Stream _stream;

        protected InputStream(System.IO.Stream stream)
        {
            _stream = stream;
        }

        /// <summary>
        /// Returns the number of bytes read, or -1 at the end of the stream.
        /// </summary>
        public virtual int Read(byte[] buffer, int offset, int length)
        {
            if (length == 0)
            {
                return 0;
            }

            int read = _stream.Read(buffer, offset, length);
            return read == 0 ? -1 : read;
        }

        public virtual void Close()
        {
            _stream.Dispose();
        }
    }
}

namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
    }
}

namespace Java.Security
{
    public sealed class KeyPair : Java.Lang.Object
    {
    }
}
