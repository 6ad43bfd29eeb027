/*
 * Wraps the printer-group attribute that lists which document creation attributes a printer
 * accepts, and exposes its keyword values as a string array. A private constructor binds one
 * IppAttribute to an IppAttributeProperty. That property's read delegate projects Keyword values
 * to strings, and its write delegate hands new arrays to TrySet, so reads and writes both go
 * through the same shared attribute. Implicit conversions let callers move between this wrapper,
 * an attribute collection, a raw IppAttribute and string arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class DocumentCreationAttributesSupported : IEnumerable<string>
    {
        public const string AttributeName = "document-creation-attributes-supported";
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<string[]> _property;

        /// <summary>
        /// Throws ArgumentNullException on a null attribute. Only values of type Keyword are read
        /// back, so any other value kinds stored in the attribute are skipped.
        /// </summary>
        private DocumentCreationAttributesSupported(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            _property = new IppAttributeProperty<string[]>(
                () => _attribute.Values.OfType<Keyword>().Select(a => a.Value).ToArray(),
                v => _attribute.TrySet(v));
        }

        /// <summary>
        /// Builds a new printer-group attribute with the Keyword value tag from the given strings,
        /// then binds it through the private constructor.
        /// </summary>
        public DocumentCreationAttributesSupported(string[] value)
            : this(new IppAttribute(IppAttributeTag.PrinterGroup, IppAttributeTag.Keyword, AttributeName, value))
        {
        }

        public string[] Supported { get => _property.Value; set => _property.Value = value; }

        public override string ToString() => string.Join(", ", Supported);

        /// <summary>
        /// Matches with ordinal, case-insensitive comparison, so "Media" is found in ["media",
        /// "sides"].
        /// </summary>
        public bool IsSupported(string attribute) => Supported.Contains(attribute, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Looks the attribute up with FindAttribute and converts the result through the
        /// IppAttribute operator below. That operator turns a null lookup result into a null
        /// wrapper instead of throwing.
        /// </summary>
        public static implicit operator DocumentCreationAttributesSupported(IppAttributeCollection collection)
            => (DocumentCreationAttributesSupported)collection.FindAttribute(AttributeName, IppAttributeTag.None, IppAttributeTag.Keyword);

        public static implicit operator DocumentCreationAttributesSupported(IppAttribute attribute)
            => attribute != null ? new DocumentCreationAttributesSupported(attribute) : null;

        public static implicit operator DocumentCreationAttributesSupported(string[] value) => new DocumentCreationAttributesSupported(value);

        public static implicit operator string[] (DocumentCreationAttributesSupported value) => value?._property.Value;

        public static implicit operator IppAttribute(DocumentCreationAttributesSupported value) => value?._attribute;

        /// <summary>
        /// OfType&lt;string&gt; drops null entries, so an array of {"media", null} enumerates only
        /// "media".
        /// </summary>
        public IEnumerator<string> GetEnumerator() => _property.Value.OfType<string>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
