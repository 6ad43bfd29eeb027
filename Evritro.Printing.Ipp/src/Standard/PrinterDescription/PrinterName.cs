/*
 * Wraps the printer-name attribute as a read-write string, held in one IppAttribute that is given
 * a value if empty. Implicit conversions lead in from an attribute collection, an attribute or a
 * string, and out to string or the attribute, with null passing through.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using System;
using static Evritro.Printing.Ipp.Attribute.Extensions.IppAttributeExtensions;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class PrinterName
    {
        public const string AttributeName = "printer-name";

        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<string> _property;

        private PrinterName(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // An empty attribute is filled with "Unknown", so Name returns "Unknown" for it.
            if (_attribute.ValueCount() == 0) _attribute.Set(new string[] { "Unknown" });
            // Reads ToString of the first value; a set replaces every value with the single new
            // name.
            _property = new IppAttributeProperty<string>(() => _attribute.GetValueAt<IIppAttributeValue>(0).ToString(), v => _attribute.Set(new string[] { v }));
        }

        /// <summary>
        /// New attributes carry the NameWithoutLanguage value tag in the PrinterAttributes group.
        /// </summary>
        public PrinterName(string value) :
            this(
                new IppAttribute(
                    IppAttributeTag.PrinterAttributes,
                    IppAttributeTag.NameWithoutLanguage,
                    AttributeName,
                    new string[] { value }
                )
            )
        { }

        public string Name
        {
            get
            {
                return _property.Value;
            }
            set
            {
                _property.Value = value;
            }
        }

        public override string ToString() => Name;


        /// <summary>
        /// Looked up with the PrinterAttributes and Unsupported tags; a null result becomes a null
        /// wrapper through the IppAttribute conversion.
        /// </summary>
        public static implicit operator PrinterName(IppAttributeCollection collection) => (PrinterName)collection.FindAttribute(
            AttributeName,
            IppAttributeTag.PrinterAttributes,
            IppAttributeTag.Unsupported
        );

        public static implicit operator PrinterName(IppAttribute attribute) => attribute == null ? null : new PrinterName(attribute);

        public static implicit operator PrinterName(string value) => new PrinterName(value);

        public static implicit operator string(PrinterName value) => value?._property.Value;
        public static implicit operator IppAttribute(PrinterName value) => value?._attribute;

    }
}
