/*
 * Reads or writes one byte through a stream's async array methods, allocating a one-byte array on
 * each call.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Evritro.Printing.Ipp.Formatters.Extensions
{
    public static class StreamExtensions
    {
        /// <summary>
        /// Reads one byte; -1 at the end of the stream.
        /// </summary>
        public static async Task<int> ReadByteAsync(this Stream stream, CancellationToken cancellationToken = default)
        {
            var buffer = new byte[1];
            // A read of zero bytes means the end of the stream, and -1 keeps that apart from the
            // byte values 0 to 255.
            return await stream.ReadAsync(buffer, 0, 1, cancellationToken) == 0 ? -1 : buffer[0];
        }

        public static Task WriteByteAsync(this Stream stream, byte value, CancellationToken cancellationToken = default)
        {
            return stream.WriteAsync(new[] { value }, 0, 1, cancellationToken);
        }
    }
}
