/*
 * Wraps the printer-uuid attribute, a URI-tagged value, and exposes its first value as a string.
 * No default is filled in: the collection conversion only finds an existing attribute, and when
 * that attribute is missing the conversion produces null.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using Uri = Evritro.Printing.Ipp.Attribute.Value.Uri;

namespace Evritro.Printing.Ipp.Standard.PrinterStatus
{
    public class PrinterUuid
    {
        public const string AttributeName = "printer-uuid";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<string> _property;

        private PrinterUuid(IppAttribute attribute)
        {
            _attribute = attribute
                ?? throw new ArgumentNullException(nameof(attribute));
            // The getter reads value index 0 as the IPP Uri type, and the setter replaces the
            // value with a new Uri built from the string.
            _property = new IppAttributeProperty<string>(
                () => _attribute.GetValueAt<Uri>(0).Value,
                v => _attribute.Set(
                    new Uri(v)));
        }

        public PrinterUuid(string value) : this(
            new IppAttribute(
                IppAttributeTag.Printer,
                IppAttributeTag.Uri,
                AttributeName,
                value)
        ) { }

        public string Value
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString() => Value;

        /// <summary>
        /// When the attribute is absent, ?. skips setting the group tag and the null attribute
        /// converts to a null PrinterUuid.
        /// </summary>
        public static implicit operator PrinterUuid(
            IppAttributeCollection collection)
            => (PrinterUuid)collection
                .FindAttribute(AttributeName, tag: IppAttributeTag.Uri)
                ?.SetGroupTag(IppAttributeTag.Printer);

        public static implicit operator PrinterUuid(
            IppAttribute attribute)
            => attribute == null ? (PrinterUuid)null : new PrinterUuid(attribute);

        public static implicit operator PrinterUuid(
            string value)
            => new PrinterUuid(value);

        /// <summary>
        /// A null wrapper throws when read as a string, while converting it to IppAttribute yields
        /// null.
        /// </summary>
        public static implicit operator string(
            PrinterUuid value)
            => value?._property.Value
                ?? throw new ArgumentNullException(nameof(value));

        public static implicit operator IppAttribute(
            PrinterUuid value)
            => value?._attribute;
    }
}
