// Stands in for the Android host: Android.Runtime of Mono.Android (JNI handle ownership, Java peers
// and their casts, the generated-enum marker and the stream adapter over a Java input stream).
using System;
using System.IO;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    /// <summary>
    /// A Java peer: Java.Lang.Object and the interfaces of Java types.
    /// </summary>
    public interface IJavaObject
    {
    }

    public static class Extensions
    {
        /// <summary>
        /// Casts a Java peer to one of its Java types; null stays null.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return instance == null ? null : (TResult)instance;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>
    /// A read-only .NET stream over a Java input stream. Disposing it closes the Java stream.
    /// </summary>
    public class InputStreamInvoker : Stream
    {
        public InputStreamInvoker(Java.IO.InputStream stream)
        {
            BaseInputStream = stream;
        }

        public Java.IO.InputStream BaseInputStream { get; }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = BaseInputStream.Read(buffer, offset, count);
            return read < 0 ? 0 : read;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                BaseInputStream.Close();
            }

            base.Dispose(disposing);
        }
    }
}
