/*
 * Writes IPP binary fields to a stream: one byte, or a 16-bit or 32-bit integer in big-endian
 * order. Each call fills a new array and returns the stream's own write task, so callers await
 * each write before starting the next to keep the bytes in order.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evritro.Printing.Ipp.Formatters
{
    /// <summary>
    /// Writes big-endian (network order) numbers straight to the stream without buffering, so its
    /// writes and direct writes to the same stream keep their order.
    /// </summary>
    public class BinaryWriterAsync : IDisposable
    {
        /// <summary>
        /// When true, Dispose leaves BaseStream open for the caller.
        /// </summary>
        private readonly bool _leaveOpen;

        public BinaryWriterAsync(Stream stream, Encoding encoding, bool leaveOpen)
        {
            BaseStream = stream ?? throw new ArgumentNullException(nameof(stream));
            _leaveOpen = leaveOpen;
        }

        public Stream BaseStream { get; }

        public Task WriteAsync(byte value, CancellationToken cancellationToken = default)
        {
            return BaseStream.WriteAsync(new[] { value }, 0, 1, cancellationToken);
        }

        public Task WriteAsync(short value, CancellationToken cancellationToken = default)
        {
            var buffer = new byte[2];
            // For example, 258 becomes 0x01 0x02.
            BinaryPrimitives.WriteInt16BigEndian(buffer, value);
            return BaseStream.WriteAsync(buffer, 0, buffer.Length, cancellationToken);
        }

        public Task WriteAsync(int value, CancellationToken cancellationToken = default)
        {
            var buffer = new byte[4];
            // For example, -1 becomes 0xFF 0xFF 0xFF 0xFF.
            BinaryPrimitives.WriteInt32BigEndian(buffer, value);
            return BaseStream.WriteAsync(buffer, 0, buffer.Length, cancellationToken);
        }

        public void Dispose()
        {
            if (!_leaveOpen)
                BaseStream.Dispose();
        }
    }
}
