/*
 * Wraps the IPP "job-id" attribute as a typed integer. An instance can come from an existing
 * IppAttribute, from an Int32, or from a collection lookup. The collection lookup goes through
 * FindAttributeOrAdd and then sets the attribute's group tag to the job status group. Value index
 * 0 is read and written through an IppAttributeProperty. An attribute with no values is first
 * given a random id from RandomGenerator.Default.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.JobStatus
{
    public class JobId
    {
        public const string AttributeName = "job-id";

        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<int> _property;
        
        /// <summary>
        /// Both the public constructor and the IppAttribute conversion end up here. A null
        /// attribute throws ArgumentNullException.
        /// </summary>
        private JobId(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException("attribute");
            // The random bounds are 1 and int.MaxValue - 1. The id is stored at once, so reading
            // Id then returns the same number every time.
            if(_attribute.ValueCount()==0)
                _attribute.Set(new Integer(RandomGenerator.Default.Next(1, int.MaxValue - 1)));
            // The getter reads value 0 as an Integer. The setter replaces the value through Set.
            _property = new IppAttributeProperty<int>(() => _attribute.GetValueAt<Evritro.Printing.Ipp.Attribute.Value.Integer>(0)!.Value, v => _attribute.Set(new Evritro.Printing.Ipp.Attribute.Value.Integer(v)));
        }

        /// <summary>
        /// A directly built job-id is placed in the JobAttributes group, not the job status group
        /// the collection lookup assigns.
        /// </summary>
        public JobId(Int32 value)
        : this(new IppAttribute(IppAttributeTag.JobAttributes,IppAttributeTag.Integer, AttributeName, value))
        {
        }

        public Int32 Id
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString()
        {
            return Id.ToString();
        }

        public static implicit operator JobId?(IppAttributeCollection collection)
        {
            // The search uses the Reserved group tag. SetGroupTag then places the returned
            // attribute in the job status group before it is wrapped.
            return (JobId?)collection.FindAttributeOrAdd(JobId.AttributeName, IppAttributeTag.Reserved, IppAttributeTag.Integer).SetGroupTag( IppAttributeTag.JobStatusAttributeGroupTag);
        }

        public static implicit operator JobId?(IppAttribute attribute)
        {
            // Has no null check, so a null attribute reaches the private constructor and throws
            // ArgumentNullException there.
            return new JobId(attribute);
        }

        public static implicit operator JobId?(Int32 value)
        {
            return new JobId(value);
        }

        public static implicit operator Int32(JobId? value)
        {
            // Converting a null JobId to Int32 throws ArgumentNullException instead of yielding 0.
            return value == null ? throw new ArgumentNullException("value") : value._property.Value;
        }

        public static implicit operator IppAttribute?(JobId? value)
        {
            return value == null ? null : value._attribute;
        }
    }
}
