/*
 * Typed wrapper over the "job-state" attribute, storing IppJobState as an Enum value holding the
 * int. Reads and writes use value 0 of the wrapped attribute. It converts from an IppJobState, an
 * attribute or a collection, and back to IppJobState or IppAttribute.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;

namespace Evritro.Printing.Ipp.Standard.JobStatus
{
    public class JobState
    {
        public const string AttributeName = "job-state";
        
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<IppJobState> _property;

        private JobState(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));

            // An empty attribute is set to Completed in place, so State on a fresh collection
            // attribute reads Completed.
            if (attribute.ValueCount() == 0)
            {
                _attribute.Set(new Attribute.Value.Enum((int)IppJobState.Completed));
            }

            // The value is stored as a plain int and cast back, so an int with no matching member
            // comes back as an unnamed IppJobState value.
            _property = new IppAttributeProperty<IppJobState>(
                get: () => (IppJobState) _attribute.GetValueAt<Attribute.Value.Enum>(0).Value,
                set: v => _attribute.Set(new Attribute.Value.Enum((int)v))
            );
        }

        public JobState(IppJobState value) : this(new IppAttribute(IppAttributeTag.Job, IppAttributeTag.Enum, AttributeName, (int)value)) { }

        public IppJobState State
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString() => State.ToString();

        /// <summary>
        /// Finds or adds by name with an Enum value tag, then sets the group tag to Job.
        /// </summary>
        public static implicit operator JobState(IppAttributeCollection collection)
            => (JobState) collection.FindAttributeOrAdd(AttributeName, default(IppAttributeTag), IppAttributeTag.Enum).SetGroupTag(IppAttributeTag.Job);
        public static implicit operator JobState(IppAttribute attribute) => attribute != null ? new JobState(attribute) : null;
        public static implicit operator JobState(IppJobState value) => new JobState(value);

        /// <summary>
        /// IppJobState is a value type with no null, so a null wrapper throws ArgumentNullException
        /// instead of returning a default.
        /// </summary>
        public static implicit operator IppJobState(JobState value) => value == null ? throw new ArgumentNullException(nameof(value)) : value._property.Value;
        public static implicit operator IppAttribute(JobState value) => value?._attribute;
    }
}
