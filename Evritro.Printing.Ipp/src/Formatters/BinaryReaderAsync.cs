/*
 * Reads IPP binary fields from a stream: single bytes, 16-bit and 32-bit big-endian integers, and
 * runs of bytes. Every read goes through ReadBytesAsync, which loops until the full count arrives,
 * so a stream that ends early throws EndOfStreamException instead of yielding a partial value.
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
    /// Reads big-endian (network order) numbers and exact byte counts from a stream, as IPP
    /// encodes them; running out of data throws EndOfStreamException.
    /// </summary>
    public class BinaryReaderAsync : IDisposable
    {
        /// <summary>
        /// When true, Dispose leaves BaseStream open for the caller.
        /// </summary>
        private readonly bool _leaveOpen;

        public BinaryReaderAsync(Stream stream, Encoding encoding, bool leaveOpen)
        {
            BaseStream = stream ?? throw new ArgumentNullException(nameof(stream));
            _leaveOpen = leaveOpen;
        }

        public Stream BaseStream { get; }

        public async Task<byte> ReadByteAsync(CancellationToken cancellationToken = default)
        {
            // At the end of the stream this throws, unlike StreamExtensions.ReadByteAsync, which
            // returns -1.
            return (await ReadBytesAsync(1, cancellationToken))[0];
        }

        public async Task<short> ReadInt16Async(CancellationToken cancellationToken = default)
        {
            // For example, the bytes 0x01 0x02 give 258.
            return BinaryPrimitives.ReadInt16BigEndian(await ReadBytesAsync(2, cancellationToken));
        }

        public async Task<int> ReadInt32Async(CancellationToken cancellationToken = default)
        {
            return BinaryPrimitives.ReadInt32BigEndian(await ReadBytesAsync(4, cancellationToken));
        }

        public async Task<byte[]> ReadBytesAsync(int count, CancellationToken cancellationToken = default)
        {
            // A count of zero returns an empty array without touching the stream.
            var buffer = new byte[count];
            var offset = 0;
            while (offset < count)
            {
                // A stream may return fewer bytes than asked, so each pass asks only for the rest.
                var read = await BaseStream.ReadAsync(buffer, offset, count - offset, cancellationToken);
                // For example, asking for 4 bytes from a stream that ends after 3 reports 3 of 4.
                if (read == 0)
                    throw new EndOfStreamException($"IPP message ended after {offset} of {count} bytes.");
                offset += read;
            }

            return buffer;
        }

        public void Dispose()
        {
            if (!_leaveOpen)
                BaseStream.Dispose();
        }
    }
}
