/*
 * Wraps the IPP job status attribute "date-time-at-creation" as a typed date value. It can start
 * from an existing IppAttribute, from a DateTimeOffset, or from a lookup in an
 * IppAttributeCollection, and it can be converted back to an IppAttribute or a DateTimeOffset. All
 * reads and writes go through an IppAttributeProperty bound to value index 0 of the wrapped
 * attribute. An attribute that arrives with no values is filled with the current UTC time before
 * the property is bound.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.JobStatus
{
    public class DateTimeAtCreation
    {
        public const string AttributeName = "date-time-at-creation";

        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<System.DateTimeOffset> _property;


        /// <summary>
        /// The public constructor and the IppAttribute conversion both end up here, so every
        /// instance gets the empty-attribute default below.
        /// </summary>
        private DateTimeAtCreation(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException("attribute");
            // Fills an empty attribute with the current UTC time so the getter's read of value 0
            // always finds a Date.
            if(_attribute.ValueCount()==0)
                _attribute.Set(new Date(DateTimeOffset.UtcNow.ToUniversalTime()));
            // The getter reads value 0 as a Date. The setter calls Set with a new Date built from
            // the value given.
            _property = new IppAttributeProperty<DateTimeOffset>(() => _attribute.GetValueAt<Evritro.Printing.Ipp.Attribute.Value.Date>(0)!.Value, v => _attribute.Set(new Evritro.Printing.Ipp.Attribute.Value.Date(v)));

        }
        

        /// <summary>
        /// Creates a fresh attribute in the job status group with the DateTime value tag and this
        /// class's attribute name.
        /// </summary>
        public DateTimeAtCreation(DateTimeOffset value)
            : this(new IppAttribute(IppAttributeTag.JobStatusAttributeGroupTag, IppAttributeTag.DateTime, AttributeName, value))
        {

        }

        public System.DateTimeOffset Value 
        { 
            get => _property.Value; 
            set => _property.Value = value; 
        }

        public override string ToString()
        {
            // Round-trip "o" format: the full ISO 8601 form with fractional seconds and the
            // offset.
            return Value.ToString("o");
        }

        public static implicit operator DateTimeAtCreation?(IppAttributeCollection collection)
        {
            // The match needs the name, the job status group and the DateTime tag. A null result
            // passes through the IppAttribute conversion as null.
            return (DateTimeAtCreation?)collection.FindAttribute(DateTimeAtCreation.AttributeName, IppAttributeTag.JobStatusAttributeGroupTag, IppAttributeTag.DateTime);
        }

        public static implicit operator DateTimeAtCreation?(IppAttribute? attribute)
        {
            return (attribute != null) ? new DateTimeAtCreation(attribute) : null;
        }

        public static implicit operator DateTimeAtCreation?(System.DateTimeOffset value)
        {
            return new DateTimeAtCreation(value);
        }

        public static implicit operator System.DateTimeOffset(DateTimeAtCreation? value)
        {
            // Null converts to the current UTC time, not to an exception.
            return value == null ? DateTimeOffset.UtcNow.ToUniversalTime() : value._property.Value;
        }
        public static implicit operator IppAttribute?(DateTimeAtCreation? value)
        {
            // The wrapped attribute is handed out directly. Edits made later through Value change
            // it wherever it is held.
            return value == null ? null : value._attribute;
        }
    }
}
