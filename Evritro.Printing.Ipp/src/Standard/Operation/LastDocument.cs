/*
 * Wraps the IPP "last-document" operation attribute as a bool. It can be built from a bool,
 * wrapped around an existing IppAttribute, or found in a collection by name, the operation
 * attributes group and the Boolean tag. Value index 0 is read and written through an
 * IppAttributeProperty. No default is stored when the attribute has no values.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.Operation
{
    public class LastDocument
    {
        public const string AttributeName = "last-document";

        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<bool> _property;

        /// <summary>
        /// A null attribute throws ArgumentNullException. An attribute with no values is left as it
        /// is.
        /// </summary>
        private LastDocument(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException("attribute");
            // The getter reads value 0 as a Boolean. The setter replaces it through Set.
            _property = new IppAttributeProperty<bool>(() => _attribute.GetValueAt<Evritro.Printing.Ipp.Attribute.Value.Boolean>(0)!.Value, v => _attribute.Set(new Evritro.Printing.Ipp.Attribute.Value.Boolean(v)));
        }

        /// <summary>
        /// Builds an attribute in the operation group with the Boolean value tag.
        /// </summary>
        public LastDocument(bool value)
            : this(new IppAttribute(IppAttributeTag.OperationAttributesTag, IppAttributeTag.Boolean, AttributeName, value))
        {
        }

        public bool Value
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public static implicit operator LastDocument?(IppAttributeCollection collection)
        {
            // A missing attribute gives null, because the IppAttribute conversion returns null for
            // a null argument.
            return (LastDocument?)collection.FindAttribute(LastDocument.AttributeName, IppAttributeTag.OperationAttributesTag, IppAttributeTag.Boolean);
        }

        public static implicit operator LastDocument?(IppAttribute? attribute)
        {
            return (attribute != null) ? new LastDocument(attribute) : null;
        }

        public static implicit operator LastDocument?(bool value)
        {
            return new LastDocument(value);
        }

        public static implicit operator bool(LastDocument? value)
        {
            // A null LastDocument throws ArgumentNullException when converted to bool, instead of
            // reading as false.
            return value == null ? throw new ArgumentNullException("value") : value._property.Value;
        }

        public static implicit operator IppAttribute?(LastDocument? value)
        {
            // Returns the wrapped attribute itself, not a copy.
            return value == null ? null : value._attribute;
        }
    }
}
