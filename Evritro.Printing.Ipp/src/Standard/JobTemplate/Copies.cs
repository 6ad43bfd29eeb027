/*
 * Wraps the IPP "copies" job template attribute as a typed integer. The collection lookup uses
 * FindAttributeOrAdd with the Reserved group tag, then sets the group tag to the job template
 * group. An attribute with no values is filled with 1 before an IppAttributeProperty is bound to
 * its value index 0. The class converts to and from Int32, IppAttribute and
 * IppAttributeCollection.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.JobTemplate
{
    public class Copies
    {
        public const string AttributeName = "copies";

        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<int> _property;
        
        /// <summary>
        /// All instances pass through here, so every empty copies attribute starts at 1.
        /// </summary>
        private Copies(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException("attribute");
            if(_attribute.ValueCount()==0)
                _attribute.Set(new Integer(1));
            // Reads value 0 as an Integer. Writes replace the contents with a new Integer through
            // Set.
            _property = new IppAttributeProperty<int>(() => _attribute.GetValueAt<Evritro.Printing.Ipp.Attribute.Value.Integer>(0)!.Value, v => _attribute.Set(new Evritro.Printing.Ipp.Attribute.Value.Integer(v)));
        }

        /// <summary>
        /// Builds an attribute in the job template group with the Integer value tag.
        /// </summary>
        public Copies(Int32 value)
        : this(new IppAttribute(IppAttributeTag.JobTemplateAttributesTag,IppAttributeTag.Integer, AttributeName, value))
        {
        }

        public Int32 Value
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public static implicit operator Copies?(IppAttributeCollection collection)
        {
            // SetGroupTag moves the found or added attribute into the job template group before it
            // is wrapped.
            return (Copies?)collection.FindAttributeOrAdd(Copies.AttributeName, IppAttributeTag.Reserved, IppAttributeTag.Integer).SetGroupTag( IppAttributeTag.JobTemplateAttributesTag);
        }

        public static implicit operator Copies?(IppAttribute attribute)
        {
            // A null attribute is not checked here, so it throws ArgumentNullException in the
            // private constructor.
            return new Copies(attribute);
        }

        public static implicit operator Copies?(Int32 value)
        {
            return new Copies(value);
        }

        public static implicit operator Int32(Copies? value)
        {
            // A null Copies throws ArgumentNullException when converted to Int32.
            return value == null ? throw new ArgumentNullException("value") : value._property.Value;
        }

        public static implicit operator IppAttribute?(Copies? value)
        {
            // Returns the wrapped attribute itself.
            return value == null ? null : value._attribute;
        }
    }
}
