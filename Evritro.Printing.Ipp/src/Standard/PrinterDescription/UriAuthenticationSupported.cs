/*
 * Wraps the keyword-tagged "uri-authentication-supported" printer attribute and exposes its values
 * as a string array and as an enumerable of strings. The private constructor binds an
 * IppAttributeProperty to one IppAttribute, and Supported, ToString, the enumerator and the
 * conversions all read through it. To find the attribute in a collection, the lookup uses the
 * Unsupported group tag, and a found attribute is then re-tagged into the printer group before it
 * is wrapped. A missing attribute gives null at each conversion step instead of throwing.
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
    /// 4.4.23: Indicates the authentication mechanisms supported by the associated URI.
    /// </summary>
    public class UriAuthenticationSupported : IEnumerable<string>
    {
        /// <summary>
        /// Name used for the collection lookup and for the attribute the public constructor creates
        /// in the printer group.
        /// </summary>
        public const string AttributeName = "uri-authentication-supported";

        /// <summary>
        /// The single attribute all reads and writes go through; the IppAttribute conversion
        /// returns it as is.
        /// </summary>
        private readonly IppAttribute _attribute;
        /// <summary>
        /// Array-typed, so each read builds a new array from the attribute's current values.
        /// </summary>
        private readonly IppAttributeProperty<string[]> _property;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        private UriAuthenticationSupported(IppAttribute attribute)
        {
            // Null is rejected here; the IppAttribute conversion and the null-conditional
            // collection lookup both yield null before reaching this constructor.
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // The getter keeps only Keyword values and drops values of any other type. For
            // example, keywords "none" and "basic" read as ["none", "basic"], and ToString joins
            // them as "none, basic"; with no keywords the result is an empty array and an empty
            // string. Writes go through TrySet rather than Set.
            _property = new IppAttributeProperty<string[]>(
                () => _attribute.Values.OfType<Keyword>()
                .Select(a => a.Value).ToArray(),
                value => _attribute.TrySet(value));
        }

        /// <summary>
        /// Constructs a uri authentication supported
        /// </summary>
        /// <param name="value"></param>
        public UriAuthenticationSupported(string[] value)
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
        public static implicit operator UriAuthenticationSupported(IppAttributeCollection collection) =>
            (UriAuthenticationSupported)collection.FindAttribute(AttributeName, IppAttributeTag.Unsupported, IppAttributeTag.Keyword)?.
              SetGroupTag(IppAttributeTag.PrinterAttribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        public static implicit operator UriAuthenticationSupported(IppAttribute attribute) =>
            attribute == null ? null : new UriAuthenticationSupported(attribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator UriAuthenticationSupported(string[] value) => new UriAuthenticationSupported(value);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator string[](UriAuthenticationSupported value) => value == null ? null : value._property.Value;

        /// <summary>
        /// Convert a UriAuthenticationSupported into an IppAttribute.
        /// </summary>
        /// <param name="value">The UriAuthenticationSupported to convert into an IppAttributeCollection.Attribute.</param>
        public static implicit operator IppAttribute(UriAuthenticationSupported value) => value == null ? null : value._attribute;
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
