/*
 * Wraps the printer-group document-format-supported attribute and exposes its MIME media type
 * values as a string array. An IppAttributeProperty bound to the one IppAttribute keeps only
 * Mimetype values on reads and sends writes to TrySet. Implicit conversions connect the wrapper
 * with attribute collections, raw attributes and string arrays.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Value;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class DocumentFormatSupported : IEnumerable<string>
    {
        public const string AttributeName = "document-format-supported";
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<string[]> _property;

        /// <summary>
        /// Throws ArgumentNullException on a null attribute. The read delegate ignores any value
        /// that is not a Mimetype.
        /// </summary>
        private DocumentFormatSupported(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            _property = new IppAttributeProperty<string[]>(
                () => _attribute.Values.OfType<Mimetype>().Select(a => a.Value).ToArray(),
                v => _attribute.TrySet(v));
        }

        /// <summary>
        /// Creates a printer-group attribute tagged MimeMediaType from the given strings.
        /// </summary>
        public DocumentFormatSupported(string[] value)
            : this(new IppAttribute(IppAttributeTag.PrinterGroup, IppAttributeTag.MimeMediaType, AttributeName, value))
        {
        }

        public string[] Supported { get => _property.Value; set => _property.Value = value; }

        public override string ToString() => string.Join(", ", Supported);

        /// <summary>
        /// Uses FindAttributeOrAdd and then sets the group tag to PrinterGroup before wrapping. The
        /// result is passed straight to the constructor with no null check, so this conversion
        /// either returns a wrapper or throws.
        /// </summary>
        public static implicit operator DocumentFormatSupported(IppAttributeCollection collection)
            => (DocumentFormatSupported)collection.FindAttributeOrAdd(AttributeName, IppAttributeTag.None, IppAttributeTag.MimeMediaType).SetGroupTag(IppAttributeTag.PrinterGroup);

        /// <summary>
        /// Unlike the keyword wrappers that map null to null, a null attribute here reaches the
        /// constructor and raises ArgumentNullException.
        /// </summary>
        public static implicit operator DocumentFormatSupported(IppAttribute attribute)
            => new DocumentFormatSupported(attribute);

        public static implicit operator DocumentFormatSupported(string[] value) => new DocumentFormatSupported(value);

        public static implicit operator string[] (DocumentFormatSupported value) => value?._property.Value;

        public static implicit operator IppAttribute(DocumentFormatSupported value) => value?._attribute;

        /// <summary>
        /// Null entries in the array are skipped by OfType&lt;string&gt;.
        /// </summary>
        public IEnumerator<string> GetEnumerator() => _property.Value.OfType<string>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
