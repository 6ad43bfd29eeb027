/*
 * Wraps the printer attribute that lists supported PDF versions as Keyword values and presents it
 * as a string array. The property's reader collects the Keyword values, and its writer passes a
 * new array to TrySet on the same attribute. Supported, ToString and enumeration all read through
 * that property. The conversions link the wrapper with a collection, a bare attribute and a string
 * array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class PdfVersionsSupported : IEnumerable<string>
    {
        public const string AttributeName = "pdf-versions-supported";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<string[]> _property;

        private PdfVersionsSupported(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Values that are not Keyword instances are skipped, so an empty or differently typed
            // attribute reads as an empty array.
            _property = new IppAttributeProperty<string[]>(() => _attribute.Values.OfType<Keyword>().Select(a => a.Value).ToArray(), v => _attribute.TrySet(v));
        }

        /// <summary>
        /// Creates a standalone attribute in the printer-attribute group with the Keyword tag; it
        /// belongs to no collection until added elsewhere.
        /// </summary>
        public PdfVersionsSupported(string[] value) :
            this(new IppAttribute(IppAttributeTag.PrinterAttribute, IppAttributeTag.Keyword, AttributeName, value))
        {
        }

        public string[] Supported
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString()
        {
            return string.Join(", ", Supported);
        }

        #region Conversions

        public static implicit operator PdfVersionsSupported(IppAttributeCollection collection)
        {
            // Finds or adds the attribute, sets the printer-attribute group tag, and wraps it, so
            // writes reach the collection.
            return (PdfVersionsSupported) collection.FindAttributeOrAdd(AttributeName, IppAttributeTag.Unsupported, IppAttributeTag.Keyword).SetGroupTag(IppAttributeTag.PrinterAttribute);
        }

        public static implicit operator PdfVersionsSupported(IppAttribute attribute)
        {
            return new PdfVersionsSupported(attribute);
        }

        public static implicit operator PdfVersionsSupported(string[] value)
        {
            return new PdfVersionsSupported(value);
        }

        public static implicit operator string[] (PdfVersionsSupported value)
        {
            // A null wrapper converts to null.
            return value?._property.Value;
        }

        public static implicit operator IppAttribute(PdfVersionsSupported value)
        {
            return value?._attribute;
        }

        #endregion

        #region Collection

        public IEnumerator<string> GetEnumerator()
        {
            // OfType drops null entries, so nulls in the array are not enumerated.
            return _property.Value.OfType<string>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
