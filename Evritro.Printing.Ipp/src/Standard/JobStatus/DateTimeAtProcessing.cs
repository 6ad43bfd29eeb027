/*
 * Wraps the IPP job status attribute "date-time-at-processing" as a typed date value. It can start
 * from an existing IppAttribute, from a DateTimeOffset, or from a lookup in an
 * IppAttributeCollection, and it can be converted back to an IppAttribute or a DateTimeOffset. An
 * IppAttributeProperty reads and writes value index 0 of the wrapped attribute. When the attribute
 * has no values, the constructor first stores the current UTC time in it.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.JobStatus
{
    public class DateTimeAtProcessing
    {
        public const string AttributeName = "date-time-at-processing";

        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<System.DateTimeOffset> _property;


        /// <summary>
        /// Shared path for the public constructor and the IppAttribute conversion. A null attribute
        /// throws ArgumentNullException.
        /// </summary>
        private DateTimeAtProcessing(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException("attribute");
            // Without this default, an attribute with no values would leave the getter with
            // nothing at index 0 to read.
            if(_attribute.ValueCount()==0)
                _attribute.Set(new Date(DateTimeOffset.UtcNow.ToUniversalTime()));
            // Value 0 is read as a Date. Assigning Value replaces the attribute's contents through
            // Set with a new Date.
            _property = new IppAttributeProperty<DateTimeOffset>(() => _attribute.GetValueAt<Evritro.Printing.Ipp.Attribute.Value.Date>(0)!.Value, v => _attribute.Set(new Evritro.Printing.Ipp.Attribute.Value.Date(v)));

        }
        

        /// <summary>
        /// Builds an attribute tagged for the job status group and the DateTime value type.
        /// </summary>
        public DateTimeAtProcessing(DateTimeOffset value)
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
            // Round-trip "o" format, which includes the offset and fractional seconds.
            return Value.ToString("o");
        }
        public static implicit operator DateTimeAtProcessing?(IppAttributeCollection collection)
        {
            // A missing attribute gives null, because the IppAttribute conversion turns a null
            // argument into null.
            return (DateTimeAtProcessing?)collection.FindAttribute(DateTimeAtProcessing.AttributeName, IppAttributeTag.JobStatusAttributeGroupTag, IppAttributeTag.DateTime);
        }

        public static implicit operator DateTimeAtProcessing?(IppAttribute? attribute)
        {
            return (attribute != null) ? new DateTimeAtProcessing(attribute) : null;
        }

        public static implicit operator DateTimeAtProcessing?(System.DateTimeOffset value)
        {
            return new DateTimeAtProcessing(value);
        }

        public static implicit operator System.DateTimeOffset(DateTimeAtProcessing? value)
        {
            // A null instance yields the current UTC time, not an exception.
            return value == null ? DateTimeOffset.UtcNow.ToUniversalTime() : value._property.Value;
        }
        public static implicit operator IppAttribute?(DateTimeAtProcessing? value)
        {
            // Returns the same attribute instance that Value reads and writes.
            return value == null ? null : value._attribute;
        }
    }
}
