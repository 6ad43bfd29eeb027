/*
 * Wraps the printer attribute that lists supported orientations and presents its Enum values as
 * strings. The reader maps each Enum value to text with the EnumString extension, which receives
 * the attribute as well as the value. The writer passes a string array to TrySet. Supported,
 * ToString and enumeration all read through that property. The conversions wrap a collection
 * entry, an attribute or a string array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class OrientationRequestedSupported : IEnumerable<string>
    {
        public const string AttributeName = "orientation-requested-supported";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<string[]> _property;

        private OrientationRequestedSupported(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // OfType skips anything that is not an Enum instance, so an attribute just added to a
            // collection reads as an empty array.
            _property = new IppAttributeProperty<string[]>(() => _attribute.Values.OfType<Evritro.Printing.Ipp.Attribute.Value.Enum>().Select(a => a.EnumString(attribute)).ToArray(), v => _attribute.TrySet(v));
        }

        /// <summary>
        /// Builds a standalone attribute in the printer-attribute group with the Enum tag and the
        /// given strings, then runs the private constructor on it.
        /// </summary>
        public OrientationRequestedSupported(string[] value) :
            this(new IppAttribute(IppAttributeTag.PrinterAttribute, IppAttributeTag.Enum, AttributeName, value))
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

        public static implicit operator OrientationRequestedSupported(IppAttributeCollection collection)
        {
            // Finds or adds the attribute with the Enum tag and sets the printer-attribute group
            // tag before the cast wraps it.
            return (OrientationRequestedSupported) collection.FindAttributeOrAdd(AttributeName, IppAttributeTag.Unsupported, IppAttributeTag.Enum).SetGroupTag(IppAttributeTag.PrinterAttribute);
        }

        public static implicit operator OrientationRequestedSupported(IppAttribute attribute)
        {
            return new OrientationRequestedSupported(attribute);
        }

        public static implicit operator OrientationRequestedSupported(string[] value)
        {
            return new OrientationRequestedSupported(value);
        }

        public static implicit operator string[] (OrientationRequestedSupported value)
        {
            // A null wrapper converts to null instead of throwing.
            return value?._property.Value;
        }

        public static implicit operator IppAttribute(OrientationRequestedSupported value)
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
