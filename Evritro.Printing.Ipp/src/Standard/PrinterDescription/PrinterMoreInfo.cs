/*
 * Wraps the printer-more-info attribute as an array of Uri objects that can be read, replaced and
 * enumerated. The getter lambda builds the array from the attribute's library Uri values, and the
 * setter lambda writes them back as strings. Conversions lead in from an attribute collection, an
 * attribute or an array, and out to an array or the attribute.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Evritro.Printing.Ipp.Attribute.Extensions.IppAttributeExtensions;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class PrinterMoreInfo : IEnumerable<Uri>
    {
        public const string AttributeName = "printer-more-info";
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<Uri[]> _property;

        private PrinterMoreInfo(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Values that are not of the library's Uri type are skipped; the setter ignores
            // TrySet's result, and a null array makes Select throw ArgumentNullException.
            _property = new IppAttributeProperty<Uri[]>(
                () => _attribute.Values.OfType<Attribute.Value.Uri>().Select(a => new Uri(a.Value)).ToArray(),
                v => _attribute.TrySet(v.Select(a => a.ToString()).ToArray())
            );
        }

        public PrinterMoreInfo(Uri[] value) :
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

        /// <summary>
        /// Two entries come out as their texts joined by a comma and a space, as in "first,
        /// second".
        /// </summary>
        public override string ToString() => String.Join(", ", Uris.Select(a => a.ToString()));

        /// <summary>
        /// FindAttributeOrAdd's result is used without a null check and is retagged to
        /// PrinterAttributes before wrapping.
        /// </summary>
        public static implicit operator PrinterMoreInfo(IppAttributeCollection collection) => (PrinterMoreInfo)collection.FindAttributeOrAdd(
            AttributeName,
            IppAttributeTag.Unsupported,
            IppAttributeTag.Uri
        ).SetGroupTag(IppAttributeTag.PrinterAttributes);

        /// <summary>
        /// A null attribute reaches the constructor and throws ArgumentNullException.
        /// </summary>
        public static implicit operator PrinterMoreInfo(IppAttribute attribute) => new PrinterMoreInfo(attribute);
        public static implicit operator PrinterMoreInfo(Uri[] value) => new PrinterMoreInfo(value);

        public static implicit operator Uri[](PrinterMoreInfo value) => value?._property.Value;
        public static implicit operator IppAttribute(PrinterMoreInfo value) => value?._attribute;

        /// <summary>
        /// OfType also drops any null entries from the array.
        /// </summary>
        public IEnumerator<Uri> GetEnumerator() => _property.Value.OfType<Uri>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
