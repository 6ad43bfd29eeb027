/*
 * IPP keyword value: a Text that overrides only the tag, setting it to Keyword, and whose Clone
 * produces a new Keyword.
 */
using System.Text;

namespace Evritro.Printing.Ipp.Attribute.Value
{
    public class Keyword : Text
    {
        public override IppAttributeTag Tag { get; } = IppAttributeTag.Keyword;

        public Keyword(byte[] value) : base(value)
        {
        }

        public Keyword(string content, Encoding encoding) : base(content, encoding)
        {
        }

        public Keyword(string content) : base(content)
        {
        }

        /// <summary>
        /// Goes through the Text base copy constructor, which Clone relies on.
        /// </summary>
        public Keyword(Text other) : base(other)
        {
        }

        public override object Clone()
        {
            return new Keyword(this);
        }
    }
}
