/*
 * Wraps the printer-supply-info-uri attribute as a Uri array that can be read, replaced and
 * enumerated. The getter lambda builds the array from the attribute's library Uri values, and the
 * setter lambda writes strings back. Implicit conversions lead in from an attribute collection, an
 * attribute or an array and out to an array or the attribute.
 */
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Evritro.Printing.Ipp.Attribute.Extensions.IppAttributeExtensions;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class PrinterSupplyInfoUri : IEnumerable<Uri>
    {
        public const string AttributeName = "printer-supply-info-uri";
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<Uri[]> _property;

        private PrinterSupplyInfoUri(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Other value types are skipped when reading; on writing, each Uri becomes its string,
            // TrySet's result is not checked, and a null array makes Select throw
            // ArgumentNullException.
            _property = new IppAttributeProperty<Uri[]>(
                () => _attribute.Values.OfType<Attribute.Value.Uri>().Select(a => new Uri(a.Value)).ToArray(),
                v => _attribute.TrySet(v.Select(a => a.ToString()).ToArray())
            );
        }

        /// <summary>
        /// The array is passed to the attribute as is, with the Uri value tag.
        /// </summary>
        public PrinterSupplyInfoUri(Uri[] value) :
            this(
                new IppAttribute(
                    IppAttributeTag.PrinterAttributes,
                    IppAttributeTag.Uri,
                    AttributeName,
                    value
                )
            )
        { }

        public Uri[] Uris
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

        public override string ToString() => String.Join(", ", Uris.Select(a => a.ToString()));

        /// <summary>
        /// Uses FindAttributeOrAdd without a null check and retags the result to PrinterAttributes.
        /// </summary>
        public static implicit operator PrinterSupplyInfoUri(IppAttributeCollection collection) => (PrinterSupplyInfoUri)collection.FindAttributeOrAdd(
            AttributeName,
            IppAttributeTag.Unsupported,
            IppAttributeTag.Uri
        ).SetGroupTag(IppAttributeTag.PrinterAttributes);

        /// <summary>
        /// No null guard here, so a null attribute throws ArgumentNullException in the constructor.
        /// </summary>
        public static implicit operator PrinterSupplyInfoUri(IppAttribute attribute) => new PrinterSupplyInfoUri(attribute);
        public static implicit operator PrinterSupplyInfoUri(Uri[] value) => new PrinterSupplyInfoUri(value);

        public static implicit operator Uri[](PrinterSupplyInfoUri value) => value?._property.Value;
        public static implicit operator IppAttribute(PrinterSupplyInfoUri value) => value?._attribute;

        public IEnumerator<Uri> GetEnumerator() => _property.Value.OfType<Uri>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
