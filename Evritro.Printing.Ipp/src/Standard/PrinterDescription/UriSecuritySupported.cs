/*
 * Wraps the keyword-tagged "uri-security-supported" printer attribute and exposes its values as a
 * string array and as an enumerable of strings. Each public path (the array constructor, a
 * collection lookup, an IppAttribute or string array conversion) builds the wrapper through the
 * private constructor, which binds one IppAttributeProperty to the attribute. A collection lookup
 * searches under the Unsupported group tag and, when it finds the attribute, moves it into the
 * printer group before wrapping. A missing attribute or a null wrapper converts to null.
 */
using Evritro.Printing.Ipp.Exceptions;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Schema;
using Evritro.Printing.Ipp.Types;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    /// <summary>
    /// 4.4.24: Indicates the security protocols supported by the associated URI.
    /// </summary>
    public class UriSecuritySupported : IEnumerable<string>
    {
        /// <summary>
        /// Name shared by the collection lookup and the attribute the public constructor builds
        /// with the printer group and keyword tags.
        /// </summary>
        public const string AttributeName = "uri-security-supported";

        /// <summary>
        /// The attribute instance shared by Supported, the enumerator and the IppAttribute
        /// conversion.
        /// </summary>
        private readonly IppAttribute _attribute;
        /// <summary>
        /// Reads produce a new array from the current values each time, so the enumerator reflects
        /// the attribute's latest contents.
        /// </summary>
        private readonly IppAttributeProperty<string[]> _property;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        private UriSecuritySupported(IppAttribute attribute)
        {
            // Null is rejected here; the conversions from IppAttribute and from a collection map a
            // missing attribute to null first.
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Only values stored as Keyword are read; any other value type is skipped, so an
            // attribute holding "none" and "tls" as keywords reads as ["none", "tls"] and prints
            // as "none, tls". The setter hands the array to TrySet on the same attribute.
            _property = new IppAttributeProperty<string[]>(
                () => _attribute.Values.OfType<Keyword>()
                .Select(a => a.Value).ToArray(),
                value => _attribute.TrySet(value));
        }

        /// <summary>
        /// Constructs a uri security supported
        /// </summary>
        /// <param name="value"></param>
        public UriSecuritySupported(string[] value)
            : this(new IppAttribute(IppAttributeTag.PrinterAttribute, IppAttributeTag.Keyword, AttributeName, value))
        { }

        /// <summary>
        /// 
        /// </summary>
        public string[] Supported { get => _property.Value; set => _property.Value = value; }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString() => string.Join(", ", Supported);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="collection"></param>
        public static implicit operator UriSecuritySupported(IppAttributeCollection collection) =>
            (UriSecuritySupported)collection.FindAttribute(AttributeName, IppAttributeTag.Unsupported, IppAttributeTag.Keyword)?.
              SetGroupTag(IppAttributeTag.PrinterAttribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        public static implicit operator UriSecuritySupported(IppAttribute attribute) =>
            attribute == null ? null : new UriSecuritySupported(attribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator UriSecuritySupported(string[] value) => new UriSecuritySupported(value);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator string[](UriSecuritySupported value) => value == null ? null : value._property.Value;

        /// <summary>
        /// Convert a UriSecuritySupported into an IppAttribute.
        /// </summary>
        /// <param name="value">The UriSecuritySupported to convert into an IppAttributeCollection.Attribute.</param>
        public static implicit operator IppAttribute(UriSecuritySupported value) => value == null ? null : value._attribute;
        #region Enumerable implementation

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public IEnumerator<string> GetEnumerator() => _property.Value.OfType<string>().GetEnumerator();

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        #endregion
    }
}
