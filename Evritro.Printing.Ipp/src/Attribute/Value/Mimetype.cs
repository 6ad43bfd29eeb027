/*
 * IPP mimeMediaType value: a Text with the MimeMediaType tag whose Clone produces a new Mimetype
 * through the base copy constructor.
 */
using System.Text;

namespace Evritro.Printing.Ipp.Attribute.Value
{
    public class Mimetype : Text
    {
        public override IppAttributeTag Tag { get; } = IppAttributeTag.MimeMediaType;

        public Mimetype(byte[] value) : base(value)
        {
        }

        public Mimetype(string content, Encoding encoding) : base(content, encoding)
        {
        }

        public Mimetype(string content) : base(content)
        {
        }

        public Mimetype(Text other) : base(other)
        {
        }

        public override object Clone()
        {
            return new Mimetype(this);
        }
    }
}
