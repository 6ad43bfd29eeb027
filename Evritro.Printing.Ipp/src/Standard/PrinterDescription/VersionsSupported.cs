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
    /// 4.4.17: Indicates the IPP versions supported by the IPP Printer object including major and minor numbers.
    /// </summary>
    public class VersionsSupported : IEnumerable<Version>
    {
        /// <summary>
        /// Wire name of the versions list; each value is stored as a keyword string, not as a
        /// version type.
        /// </summary>
        public const string AttributeName = "ipp-versions-supported";

        /// <summary>
        /// Holds the collection's own attribute, so writes through Supported change it in place.
        /// </summary>
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<Version[]> _property;


        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        private VersionsSupported(IppAttribute attribute)
        {
            // Null is rejected; the IppAttribute operator of this class does not check for null,
            // so a null attribute throws.
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Each keyword is parsed with new Version on every read, so a keyword that is not a
            // dotted number throws on access.
            _property = new IppAttributeProperty<Version[]>(
                () => _attribute.Values.OfType<Keyword>()
                    .Select(a => new Version(a.Value)).ToArray(),
                value => _attribute.TrySet(Convert(value)));
        }

        /// <summary>
        /// Keeps only major and minor, so 1.1.0 is written as "1.1"; a version with one component
        /// makes ToString(2) throw.
        /// </summary>
        private static string[] Convert(Version[] value) => value.Select(a => a.ToString(2)).ToArray();
        /// <summary>
        /// Constructs a versions supported
        /// </summary>
        /// <param name="value"></param>
        public VersionsSupported(Version[] value)
            : this(new IppAttribute(IppAttributeTag.PrinterAttribute, IppAttributeTag.Keyword, AttributeName, Convert(value)))
        { }

        /// <summary>
        /// 
        /// </summary>
        public Version[] Supported { get => _property.Value; set => _property.Value = value; }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString() => string.Join(", ", Supported.Select(a => a.ToString(2)));

        /// <summary>
        /// 
        /// </summary>
        /// <param name="collection"></param>
        public static implicit operator VersionsSupported(IppAttributeCollection collection) =>
            (VersionsSupported)collection.FindAttributeOrAdd(AttributeName, IppAttributeTag.Unsupported, IppAttributeTag.Keyword).
              SetGroupTag(IppAttributeTag.PrinterAttribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        public static implicit operator VersionsSupported(IppAttribute attribute) => new VersionsSupported(attribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator VersionsSupported(Version[] value) => new VersionsSupported(value);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator Version[](VersionsSupported value) => value == null ? null : value._property.Value;

        /// <summary>
        /// Convert a VersionsSupported into an IppAttribute.
        /// </summary>
        /// <param name="value">The VersionsSupported to convert into an IppAttributeCollection.Attribute.</param>
        public static implicit operator IppAttribute(VersionsSupported value) => value == null ? null : value._attribute;
        #region Enumerable implementation

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public IEnumerator<Version> GetEnumerator() => _property.Value.OfType<Version>().GetEnumerator();

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        #endregion
    }
}
