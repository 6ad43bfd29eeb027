/*
 * Builds IppAttribute instances from raw IPP bytes. The overload taking only group and data strips
 * a leading value-tag byte. The data overload splits a length-prefixed name and value. The
 * name/value overload picks the concrete type by tag: begin-collection and member-name tags get
 * their own types, and any other tag yields a plain IppAttribute.
 */
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Attribute
{
    public class IppAttributeFactory
    {
        public static IppAttribute CreateAttribute(IppAttributeTag group, IppAttributeTag tag, byte[] name,
            byte[] value)
        {
            switch (tag)
            {
                case IppAttributeTag.BeginCollection:
                    {
                        // A missing or empty name produces a collection named with an empty
                        // string.
                        var colName = name?.Length >= 1 ? System.Text.Encoding.UTF8.GetString(name) : string.Empty;
                        return new Collection(group, colName);
                    }
                case IppAttributeTag.MemberName:
                    {
                        // For a member name, the value bytes become the member's name, decoded as
                        // UTF-8, and the name bytes are ignored.
                        return new MemberName(group, System.Text.Encoding.UTF8.GetString(value));
                    }
                default:
                    return new IppAttribute(group, tag, name, value);
            }
        }

        public static IppAttribute CreateAttribute(IppAttributeTag group, IppAttributeTag tag, byte[] data)
        {
            byte[] CopyValue(byte[] src, int srcOffset, int count)
            {
                var dest = new byte[count];
                System.Buffer.BlockCopy(src, srcOffset, dest, 0, count);
                return dest;
            }

            var offset = 0;
            // Lengths are two-byte big-endian. For example, data starting 00 03 'a' 'b' 'c' 00 01
            // gives a 3-byte name, moves offset to 5, then reads a 1-byte value.
            var nameLength = data[offset] << 8 | data[offset + 1];
            if (nameLength > 256)
                throw new IppException("IPP name length too large");

            // Buffer.BlockCopy throws ArgumentException if a declared length runs past the end of
            // data.
            var name = CopyValue(data, offset + 2, nameLength);
            offset += nameLength + 2;

            var valueLength = data[offset] << 8 | data[offset + 1];
            if (valueLength > 32769)
                throw new IppException("IPP data length too large");

            var value = CopyValue(data, offset + 2, valueLength);

            return CreateAttribute(group, tag, name, value);
        }

        public static IppAttribute CreateAttribute(IppAttributeTag group, byte[] data)
        {
            byte[] CopyValue(byte[] src, int srcOffset, int count)
            {
                var dest = new byte[count];
                System.Buffer.BlockCopy(src, srcOffset, dest, 0, count);
                return dest;
            }

            // The first byte is the value tag, and the remaining bytes must follow the
            // length-prefixed layout read by the overload above.
            var tag = (IppAttributeTag)data[0];

            return CreateAttribute(group, tag, CopyValue(data, 1, data.Length - 1));
        }
    }
}
