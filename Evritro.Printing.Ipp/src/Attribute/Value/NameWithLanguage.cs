/*
 * IPP name-with-language value: a TextWithLanguage with the NameWithLanguage tag, given its
 * language and text separately or as raw bytes.
 */
using System.Text;

namespace Evritro.Printing.Ipp.Attribute.Value
{
    public class NameWithLanguage : TextWithLanguage
    {
        public override IppAttributeTag Tag { get; } = IppAttributeTag.NameWithLanguage;

        public NameWithLanguage(byte[] value) : base(value)
        {
        }

        public NameWithLanguage(string language, string text, Encoding encoding) : base(language, text, encoding)
        {
        }

        public NameWithLanguage(string language, string text) : base(language, text)
        {
        }

        /// <summary>
        /// Copies the other value's raw bytes and encoding, so any TextWithLanguage can become a
        /// NameWithLanguage with the same wire form.
        /// </summary>
        public NameWithLanguage(TextWithLanguage other) : base(other.GetDataBytes(), other.Encoding)
        {
        }

        public override object Clone()
        {
            return new NameWithLanguage(this);
        }
    }
}
