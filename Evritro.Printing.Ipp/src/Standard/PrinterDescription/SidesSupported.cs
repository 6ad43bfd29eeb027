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
    /// 4.4.18: Indicates the sides imposition of the finished document that the IPP Printer supports.
    /// </summary>
    public class SidesSupported : IEnumerable<string>
    {
        /// <summary>
        /// Wire name of this printer attribute; the collection operator looks it up by this exact
        /// string.
        /// </summary>
        public const string AttributeName = "sides-supported";

        /// <summary>
        /// The wrapper never copies the attribute, so reads and writes go straight to the
        /// collection entry it came from.
        /// </summary>
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<string[]> _property;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        private SidesSupported(IppAttribute attribute)
        {
            // A null attribute is rejected here; the IppAttribute operator of this class does not
            // check for null first, so a null input throws rather than yielding null.
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Values not of Keyword type are dropped on read, so a mixed attribute returns only
            // its keyword entries.
            _property = new IppAttributeProperty<string[]>(
                () => _attribute.Values.OfType<Keyword>()
                .Select(a => a.Value).ToArray(),
                value => _attribute.TrySet(value));
        }

        /// <summary>
        /// Constructs a sides supported
        /// </summary>
        /// <param name="value"></param>
        public SidesSupported(string[] value)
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
        public static implicit operator SidesSupported(IppAttributeCollection collection) =>
            (SidesSupported)collection.FindAttributeOrAdd(AttributeName, IppAttributeTag.Unsupported, IppAttributeTag.Keyword).
              SetGroupTag(IppAttributeTag.PrinterAttribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        public static implicit operator SidesSupported(IppAttribute attribute) => new SidesSupported(attribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator SidesSupported(string[] value) => new SidesSupported(value);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator string[](SidesSupported value) => value == null ? null : value._property.Value;

        /// <summary>
        /// Convert a SidesSupported into an IppAttribute.
        /// </summary>
        /// <param name="value">The SidesSupported to convert into an IppAttributeCollection.Attribute.</param>
        public static implicit operator IppAttribute(SidesSupported value) => value == null ? null : value._attribute;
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
