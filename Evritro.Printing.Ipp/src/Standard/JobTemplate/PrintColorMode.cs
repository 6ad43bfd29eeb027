/*
 * Wraps the IPP "print-color-mode" job template attribute as a keyword string. An instance comes
 * from an IppAttribute, from a string, or from a collection lookup. The lookup searches with the
 * Reserved group tag and then sets the found attribute's group tag to the job template group.
 * Unlike the integer and date wrappers, the constructor puts no default into an attribute that has
 * no values. All reads and writes go through an IppAttributeProperty on value index 0.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.JobTemplate
{
    public class PrintColorMode
    {
        public const string AttributeName = "print-color-mode";

        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<string?> _property;

        /// <summary>
        /// No default is written here, so Value depends on the attribute already holding a Keyword
        /// at index 0.
        /// </summary>
        private PrintColorMode(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException("attribute");
            // The getter reads value 0 as a Keyword. The setter stores a new Keyword through Set.
            _property = new IppAttributeProperty<string?>(() => _attribute.GetValueAt<Evritro.Printing.Ipp.Attribute.Value.Keyword>(0)!.Value, v => _attribute.Set(new Evritro.Printing.Ipp.Attribute.Value.Keyword(v)));
        }

        /// <summary>
        /// Builds an attribute in the job template group with the Keyword value tag.
        /// </summary>
        public PrintColorMode(string value)
            : this(new IppAttribute(IppAttributeTag.JobTemplateAttributesTag, IppAttributeTag.Keyword, AttributeName, value))
        {
        }

        public String? Value
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString()
        {
            return Value!;
        }
        public static implicit operator PrintColorMode?(IppAttributeCollection collection)
        {
            // The ?. skips SetGroupTag when nothing is found, and the null then passes through the
            // IppAttribute conversion as null.
            return (PrintColorMode?)collection.FindAttribute(PrintColorMode.AttributeName, IppAttributeTag.Reserved, IppAttributeTag.Keyword)?.SetGroupTag( IppAttributeTag.JobTemplateAttributesTag);
        }

        public static implicit operator PrintColorMode?(IppAttribute? attribute)
        {
            // A null attribute gives null instead of reaching the constructor's null check.
            return (attribute != null) ? new PrintColorMode(attribute) : null;
        }

        public static implicit operator PrintColorMode?(string? value)
        {
            return new PrintColorMode(value!);
        }

        public static implicit operator String?(PrintColorMode? value)
        {
            // Reads the keyword through the property. A null instance also gives null here.
            var s= value?._property.Value;
            // Both a null instance and a null keyword throw ArgumentNullException, so a successful
            // conversion never returns null.
            return s == null ? throw new ArgumentNullException("value") : s;
        }

        public static implicit operator IppAttribute?(PrintColorMode? value)
        {
            // Hands out the same attribute that Value reads and writes.
            return value == null ? null : value._attribute;
        }
    }
}
