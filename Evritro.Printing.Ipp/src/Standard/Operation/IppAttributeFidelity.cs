using Evritro.Printing.Ipp.Exceptions;
using Newtonsoft.Json;
using System;
using Newtonsoft.Json.Schema;
using Evritro.Printing.Ipp.Types;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.Operation
{
    /// <summary>
    /// \[IPP1.0\] 4.1.2.2: If this attribute has the value 'true', the printer FFDM has only to perform the validation steps described above for the attributes in the Job Template attribute Specification group that the printer FFDM supports. If this attribute has the value 'false', the printer object has to perform all of the steps described above. See Section 7.1.1.3 'Attributes supported by IPP Printers' for information on the Job Template attributes.
    /// </summary>
    public class IppAttributeFidelity
    {
        /// <summary>
        /// Wire name of the boolean operation attribute.
        /// </summary>
        public const string AttributeName = "ipp-attribute-fidelity";

        /// <summary>
        /// Holds the collection's own attribute, so setting Value changes it in place.
        /// </summary>
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<bool> _property;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        private IppAttributeFidelity(IppAttribute attribute)
        {
            // Null is rejected; the IppAttribute operator returns null for a null attribute
            // instead.
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Reads value 0 as a Boolean, so an empty attribute fails on read.
            _property = new IppAttributeProperty<bool>(
                () => _attribute.GetValueAt<Evritro.Printing.Ipp.Attribute.Value.Boolean>(0).Value,
                value => _attribute.Set(new Evritro.Printing.Ipp.Attribute.Value.Boolean(value)));
        }

        /// <summary>
        /// Constructs a ipp attribute fidelity
        /// </summary>
        /// <param name="value"></param>
        public IppAttributeFidelity(bool value)
            : this(new IppAttribute(IppAttributeTag.OperationAttribute, IppAttributeTag.Boolean, AttributeName, value))
        { }

        /// <summary>
        /// 
        /// </summary>
        public bool Value { get => _property.Value; set => _property.Value = value; }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString() => Value.ToString();

        /// <summary>
        /// 
        /// </summary>
        /// <param name="collection"></param>
        public static implicit operator IppAttributeFidelity(IppAttributeCollection collection) =>
            (IppAttributeFidelity)collection.FindAttribute(AttributeName, IppAttributeTag.OperationAttribute,
                IppAttributeTag.Boolean);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        public static implicit operator IppAttributeFidelity(IppAttribute attribute) =>
            attribute == null ? null : new IppAttributeFidelity(attribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator IppAttributeFidelity(bool value) => new IppAttributeFidelity(value);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator bool(IppAttributeFidelity value) =>
            value == null ? throw new ArgumentNullException(nameof(value)) : value._property.Value;

        /// <summary>
        /// Convert a IppAttributeFidelity into an IppAttribute.
        /// </summary>
        /// <param name="value">The IppAttributeFidelity to convert into an IppAttributeCollection.Attribute.</param>
        public static implicit operator IppAttribute(IppAttributeFidelity value) => value == null ? null : value._attribute;
    }
}
