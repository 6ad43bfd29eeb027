/*
 * Wraps the printer-location text attribute as a single string. An attribute with no values gets
 * "Unknown" stored before the property is built. Reads take the first value as Text, and writes
 * pass a new Text to Set. The collection conversion only looks the attribute up, so a missing
 * location yields a null wrapper and, through the string conversion, a null string.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class PrinterLocation
    {
        public const string AttributeName = "printer-location";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<string> _property;

        private PrinterLocation(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            if (_attribute.ValueCount() == 0)
                _attribute.Set("Unknown");
            // Reads require element 0 to be a Text value.
            _property = new IppAttributeProperty<string>(() => _attribute.GetValueAt<Text>(0).Value, v => _attribute.Set(new Text(v)));
        }

        /// <summary>
        /// Builds a standalone attribute in the printer-attribute group with the
        /// TextWithoutLanguage tag.
        /// </summary>
        public PrinterLocation(string value) :
            this(new IppAttribute(IppAttributeTag.PrinterAttribute, IppAttributeTag.TextWithoutLanguage, AttributeName, value))
        {
        }
        
        public string Location
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString()
        {
            return Location;
        }

        #region Conversions

        public static implicit operator PrinterLocation(IppAttributeCollection collection)
        {
            // A plain lookup that never adds; a null result becomes a null wrapper through the
            // null check in the attribute conversion.
            return (PrinterLocation) collection.FindAttribute(AttributeName, IppAttributeTag.PrinterAttribute, IppAttributeTag.Unsupported);
        }

        public static implicit operator PrinterLocation(IppAttribute attribute)
        {
            return attribute != null ? new PrinterLocation(attribute) : null;
        }

        public static implicit operator PrinterLocation(string value)
        {
            return new PrinterLocation(value);
        }

        public static implicit operator string(PrinterLocation value)
        {
            // A null wrapper converts to null.
            return value?._property.Value;
        }

        public static implicit operator IppAttribute(PrinterLocation value)
        {
            return value?._attribute;
        }

        #endregion
    }
}
