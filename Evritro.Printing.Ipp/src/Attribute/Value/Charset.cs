/*
 * IPP charset value: a Text with the Charset tag that otherwise keeps the base Text encoding and
 * decoding.
 */
using System.Text;

namespace Evritro.Printing.Ipp.Attribute.Value
{
    public class Charset : Text
    {
        public override IppAttributeTag Tag { get; } = IppAttributeTag.Charset;

        public Charset(byte[] value) : base(value)
        {
        }

        public Charset(byte[] value, Encoding encoding) : base(value, encoding)
        {
        }

        public Charset(string content, Encoding encoding) : base(content, encoding)
        {
        }

        public Charset(string content) : base(content)
        {
        }

        /// <summary>
        /// Copies the other value's raw bytes and encoding, so the clone is built from the same
        /// wire form.
        /// </summary>
        public Charset(Charset other) : this(other.GetDataBytes(), other.Encoding)
        {
        }

        public override object Clone()
        {
            return new Charset(this);
        }
    }
}
