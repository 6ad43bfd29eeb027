/*
 * Wraps the IPP job status attribute "date-time-at-completed" as a typed date value. It can start
 * from an existing IppAttribute, from a DateTimeOffset, or from a lookup in an
 * IppAttributeCollection, and it can be converted back to an IppAttribute or a DateTimeOffset.
 * Reads and writes pass through an IppAttributeProperty that acts on value index 0 of the wrapped
 * attribute. An attribute with no values is first given the current UTC time, so the getter has a
 * value to read.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.JobStatus
{
    public class DateTimeAtCompleted
    {
        public const string AttributeName = "date-time-at-completed";

        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<System.DateTimeOffset> _property;


        /// <summary>
        /// Every instance goes through this constructor: the public constructor and the
        /// IppAttribute conversion both end up here, so the default-filling rule applies to all of
        /// them.
        /// </summary>
        private DateTimeAtCompleted(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException("attribute");
            // An empty attribute is given the current UTC time. Without this, the getter's read of
            // value 0 would find nothing.
            if(_attribute.ValueCount()==0)
                _attribute.Set(new Date(DateTimeOffset.UtcNow.ToUniversalTime()));
            // The getter reads value 0 as a Date. The setter replaces the attribute's value
            // through Set with a new Date built from the given time.
            _property = new IppAttributeProperty<DateTimeOffset>(() => _attribute.GetValueAt<Evritro.Printing.Ipp.Attribute.Value.Date>(0)!.Value, v => _attribute.Set(new Evritro.Printing.Ipp.Attribute.Value.Date(v)));

        }
        

        /// <summary>
        /// Builds a new attribute in the job status group with the DateTime value tag, under this
        /// class's attribute name.
        /// </summary>
        public DateTimeAtCompleted(DateTimeOffset value)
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
            // The "o" round-trip format keeps fractional seconds and the offset, so the text can
            // be parsed back to the same instant.
            return Value.ToString("o");
        }
        public static implicit operator DateTimeAtCompleted?(IppAttributeCollection collection)
        {
            // The lookup matches on name, group and value tag together. When it yields null, the
            // IppAttribute conversion below passes that null through, so a missing attribute gives
            // null and not an exception.
            return (DateTimeAtCompleted?)collection.FindAttribute(DateTimeAtCompleted.AttributeName, IppAttributeTag.JobStatusAttributeGroupTag, IppAttributeTag.DateTime);
        }

        public static implicit operator DateTimeAtCompleted?(IppAttribute? attribute)
        {
            return (attribute != null) ? new DateTimeAtCompleted(attribute) : null;
        }

        public static implicit operator DateTimeAtCompleted?(System.DateTimeOffset value)
        {
            return new DateTimeAtCompleted(value);
        }

        /// <summary>
        /// A null instance converts to the current UTC time rather than throwing, so the result
        /// depends on when the conversion runs.
        /// </summary>
        public static implicit operator System.DateTimeOffset(DateTimeAtCompleted? value)
        {
            return value == null ? DateTimeOffset.UtcNow.ToUniversalTime() : value._property.Value;
        }
        /// <summary>
        /// Returns the attribute itself, not a copy, so later changes through Value show up in any
        /// collection that holds it.
        /// </summary>
        public static implicit operator IppAttribute?(DateTimeAtCompleted? value)
        {
            return value == null ? null : value._attribute;
        }
    }
}
