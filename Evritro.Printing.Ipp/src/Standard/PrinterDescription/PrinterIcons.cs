/*
 * Wraps the printer-icons attribute, converting between its Uri values (the library's value type)
 * and System.Uri objects. The reader builds a System.Uri from each stored string. The writer turns
 * each System.Uri back into a string and hands the array to TrySet. Uris, ToString and enumeration
 * all read through this property. The conversions link the wrapper with a collection, a bare
 * attribute or a Uri array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class PrinterIcons : IEnumerable<Uri>
    {
        public const string AttributeName = "printer-icons";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<Uri[]> _property;

        private PrinterIcons(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // new Uri(string) throws UriFormatException for text that is not an absolute URI; on
            // write, Uri.ToString gives the unescaped form of each address.
            _property = new IppAttributeProperty<Uri[]>(() => _attribute.Values.OfType<Evritro.Printing.Ipp.Attribute.Value.Uri>().Select(a => new Uri(a.Value)).ToArray(), v => _attribute.TrySet(v.Select(a => a.ToString()).ToArray()));
        }

        public PrinterIcons(Uri[] value) :
            this(new IppAttribute(IppAttributeTag.PrinterAttribute, IppAttributeTag.Uri, AttributeName, value))
        {
        }
        
        public Uri[] Uris
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString()
        {
            // Joins the text of each address with ", ", so two icons render as "first, second".
            return string.Join(", ", Uris.Select(a => a.ToString()));
        }

        #region Conversions

        public static implicit operator PrinterIcons(IppAttributeCollection collection)
        {
            // Finds or adds the attribute with the Uri tag and sets the printer-attribute group
            // tag before the cast wraps it.
            return (PrinterIcons) collection.FindAttributeOrAdd(AttributeName, IppAttributeTag.Unsupported, IppAttributeTag.Uri).SetGroupTag(IppAttributeTag.PrinterAttribute);
        }

        public static implicit operator PrinterIcons(IppAttribute attribute)
        {
            return new PrinterIcons(attribute);
        }

        public static implicit operator PrinterIcons(Uri[] value)
        {
            return new PrinterIcons(value);
        }

        public static implicit operator Uri[](PrinterIcons value)
        {
            // A null wrapper converts to null.
            return value?._property.Value;
        }

        public static implicit operator IppAttribute(PrinterIcons value)
        {
            return value?._attribute;
        }

        #endregion

        #region Collection

        public IEnumerator<Uri> GetEnumerator()
        {
            // OfType drops null entries, so nulls in the array are not enumerated.
            return _property.Value.OfType<Uri>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
