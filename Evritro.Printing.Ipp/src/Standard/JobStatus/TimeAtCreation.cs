/*
 * Typed wrapper over the "time-at-creation" integer attribute, storing Unix seconds as an int in
 * value 0. An empty wrapped attribute is filled with the current UTC time. The collection
 * conversion only searches and does not add, so a missing attribute gives a null wrapper, and
 * converting a null wrapper to int yields the current time.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;

namespace Evritro.Printing.Ipp.Standard.JobStatus
{
    public class TimeAtCreation
    {
        public const string AttributeName = "time-at-creation";
        
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<int> _property;

        private TimeAtCreation(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));

            if (_attribute.ValueCount() == 0)
            {
                // Writes the current time in whole Unix seconds, cast from long to int, into the
                // caller's attribute.
                _attribute.Set(new Attribute.Value.Integer((int)DateTimeOffset.UtcNow.ToUniversalTime().ToUnixTimeSeconds()));
            }

            _property = new IppAttributeProperty<int>(
                get: () => _attribute.GetValueAt<Attribute.Value.Integer>(0).Value,
                set: v => _attribute.Set(new Attribute.Value.Integer(v))
            );
        }

        /// <summary>
        /// Converts to UTC seconds first; 1970-01-01T00:00:30-00:30 gives 1830.
        /// </summary>
        public TimeAtCreation(DateTimeOffset value) : this((int)value.ToUniversalTime().ToUnixTimeSeconds()) { }
        public TimeAtCreation(int value) : this(new IppAttribute(IppAttributeTag.Job, IppAttributeTag.Integer, AttributeName, value)) { }

        public int Value
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString() => Value.ToString();

        /// <summary>
        /// Search is limited to the Job group and Integer tag; when nothing matches, the null
        /// passes through the attribute conversion as a null wrapper.
        /// </summary>
        public static implicit operator TimeAtCreation(IppAttributeCollection collection) => (TimeAtCreation) collection.FindAttribute(AttributeName, IppAttributeTag.Job, IppAttributeTag.Integer);
        public static implicit operator TimeAtCreation(IppAttribute attribute) => attribute != null ? new TimeAtCreation(attribute) : null;
        public static implicit operator TimeAtCreation(DateTimeOffset value) => new TimeAtCreation(value);

        /// <summary>
        /// A null wrapper falls back to the current Unix seconds instead of failing.
        /// </summary>
        public static implicit operator int(TimeAtCreation value) => value?._property.Value ?? (int)DateTimeOffset.UtcNow.ToUniversalTime().ToUnixTimeSeconds();
        public static implicit operator IppAttribute(TimeAtCreation value) => value?._attribute;
    }
}
