/*
 * Reads and writes small parts of the binary IPP message layout: a version stored as two single
 * bytes, and names and values that each carry a 16-bit length prefix.
 */
using System.Threading;
using System.Threading.Tasks;
using Evritro.Printing.Ipp.Exceptions;

namespace Evritro.Printing.Ipp.Formatters.Extensions
{
    public static class BinaryReaderExtensions
    {
        /// <summary>
        /// Major is read before minor; for example, bytes 0x02 then 0x00 give version 2.0.
        /// </summary>
        public static async Task<System.Version> ReadVersionAsync(this BinaryReaderAsync reader,
            CancellationToken cancellationToken = default)
        {
            var major = await reader.ReadByteAsync(cancellationToken);
            var minor = await reader.ReadByteAsync(cancellationToken);
            return new System.Version(major, minor);
        }

        /// <summary>
        /// Each part is cast to a byte, so Major and Minor must lie in 0 to 255 to round-trip
        /// through ReadVersionAsync.
        /// </summary>
        public static async Task WriteVersionAsync(this BinaryWriterAsync writer, System.Version version,
            CancellationToken cancellationToken = default)
        {
            await writer.WriteAsync((byte) version.Major, cancellationToken);
            await writer.WriteAsync((byte) version.Minor, cancellationToken);
        }

        public static async Task<byte[]> ReadAttributeNameAsync(this BinaryReaderAsync reader,
            CancellationToken cancellationToken = default)
        {
            var nameLength = await reader.ReadInt16Async(cancellationToken);
            // A length over 256 is refused before any name bytes are read.
            if (nameLength > 256) throw new IppException($"IPP attribute name larger than {256} bytes.");
            // An empty name returns null, while an empty value below returns an empty array, so
            // callers can tell these two cases apart.
            if (nameLength == 0) return null;
            return await reader.ReadBytesAsync(nameLength, cancellationToken);
        }

        public static async Task<byte[]> ReadAttributeValueAsync(this BinaryReaderAsync reader,
            CancellationToken cancellationToken = default)
        {
            var length = await reader.ReadInt16Async(cancellationToken);
            if (length == 0) return new byte[0];
            return await reader.ReadBytesAsync(length, cancellationToken);
        }
    }
}
