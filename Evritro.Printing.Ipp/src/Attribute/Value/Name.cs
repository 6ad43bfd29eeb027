/*
 * IPP name-without-language value: a Text that differs only in having the NameWithoutLanguage tag
 * and a Clone that keeps the Name type.
 */
using System.Text;

namespace Evritro.Printing.Ipp.Attribute.Value
{
    public class Name : Text
    {
        public override IppAttributeTag Tag { get; } = IppAttributeTag.NameWithoutLanguage;

        public Name(byte[] value) : base(value)
        {
        }

        public Name(string content, Encoding encoding) : base(content, encoding)
        {
        }

        public Name(string content) : base(content)
        {
        }

        public Name(Text other) : base(other)
        {
        }

        public override object Clone()
        {
            return new Name(this);
        }
    }
}
