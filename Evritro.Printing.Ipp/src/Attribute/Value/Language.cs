/*
 * IPP natural-language value: a Text with the NaturalLanguage tag that reuses the base
 * construction and encoding.
 */
using System.Text;

namespace Evritro.Printing.Ipp.Attribute.Value
{
    public class Language : Text
    {
        public override IppAttributeTag Tag { get; } = IppAttributeTag.NaturalLanguage;

        public Language(byte[] value) : base(value)
        {
        }

        public Language(string content, Encoding encoding) : base(content, encoding)
        {
        }

        public Language(string content) : base(content)
        {
        }

        public Language(Text other) : base(other)
        {
        }

        public override object Clone()
        {
            // Clone keeps the Language type by going through the Text copy constructor.
            return new Language(this);
        }
    }
}
