/*
 * Wraps the printer's DNS-SD name attribute as a single string. Wrapping an attribute with no
 * values first stores "Unknown". The reader takes the first value of any kind and calls ToString
 * on it, and the writer passes the string to Set. The collection conversion only looks the
 * attribute up, so a missing attribute gives a null wrapper.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class PrinterDnsSdName
    {
        public const string AttributeName = "printer-dns-sd-name";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<string> _property;

        private PrinterDnsSdName(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Seeding happens before the property is built, so a wrapper never starts out with no
            // first value to read.
            if (_attribute.ValueCount() == 0)
                _attribute.Set("Unknown");
            // Reads accept any value type through IIppAttributeValue and ToString, while writes
            // hand the raw string to Set.
            _property = new IppAttributeProperty<string>(() => _attribute.GetValueAt<IIppAttributeValue>(0).ToString(), v => _attribute.Set(v));
        }

        public PrinterDnsSdName(string value) :
            this(new IppAttribute(IppAttributeTag.PrinterAttribute, IppAttributeTag.NameWithoutLanguage, AttributeName, value))
        {
        }

        public string Name
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString()
        {
            return Name;
        }

        #region Conversions

        public static implicit operator PrinterDnsSdName(IppAttributeCollection collection)
        {
            // A plain lookup that never adds; a null result becomes a null wrapper through the
            // null check in the attribute conversion.
            return (PrinterDnsSdName) collection.FindAttribute(AttributeName, IppAttributeTag.PrinterAttribute, IppAttributeTag.Unsupported);
        }

        public static implicit operator PrinterDnsSdName(IppAttribute attribute)
        {
            return attribute != null ? new PrinterDnsSdName(attribute) : null;
        }

        public static implicit operator PrinterDnsSdName(string value)
        {
            return new PrinterDnsSdName(value);
        }

        public static implicit operator string(PrinterDnsSdName value)
        {
            // A null wrapper converts to null.
            return value?._property.Value;
        }

        public static implicit operator IppAttribute(PrinterDnsSdName value)
        {
            return value?._attribute;
        }

        #endregion
    }
}
