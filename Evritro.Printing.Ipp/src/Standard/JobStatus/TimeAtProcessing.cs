/*
 * Typed wrapper over the "time-at-processing" integer attribute, with Unix seconds as an int in
 * value 0. An empty wrapped attribute is filled with the current UTC time. Conversions take a
 * DateTimeOffset, an attribute or a collection. The collection path only finds, never adds, and a
 * null wrapper converts to the current time.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;

namespace Evritro.Printing.Ipp.Standard.JobStatus
{
    public class TimeAtProcessing
    {
        public const string AttributeName = "time-at-processing";

        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<int> _property;

        private TimeAtProcessing(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));

            if (_attribute.ValueCount() == 0)
            {
                // An attribute with no values is stamped in place with the current whole Unix
                // seconds, truncated to int.
                _attribute.Set(new Attribute.Value.Integer((int)DateTimeOffset.UtcNow.ToUniversalTime().ToUnixTimeSeconds()));
            }

            _property = new IppAttributeProperty<int>(
                get: () => _attribute.GetValueAt<Attribute.Value.Integer>(0).Value,
                set: v => _attribute.Set(new Attribute.Value.Integer(v))
            );
        }

        /// <summary>
        /// Offsets are normalised before counting seconds; 1970-01-01T00:02:00+00:00 gives 120.
        /// </summary>
        public TimeAtProcessing(DateTimeOffset value) : this((int)value.ToUniversalTime().ToUnixTimeSeconds()) { }
        public TimeAtProcessing(int value) : this(new IppAttribute(IppAttributeTag.Job, IppAttributeTag.Integer, AttributeName, value)) { }

        public int Value
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString() => Value.ToString();

        /// <summary>
        /// Only an existing Job-group Integer attribute is wrapped. No match yields null, and no
        /// attribute is added to the collection.
        /// </summary>
        public static implicit operator TimeAtProcessing(IppAttributeCollection collection) => (TimeAtProcessing) collection.FindAttribute(AttributeName, IppAttributeTag.Job, IppAttributeTag.Integer);
        public static implicit operator TimeAtProcessing(IppAttribute attribute) => attribute != null ? new TimeAtProcessing(attribute) : null;
        public static implicit operator TimeAtProcessing(DateTimeOffset value) => new TimeAtProcessing(value);

        /// <summary>
        /// The current time stands in for a null wrapper, so a missing attribute reads as now
        /// rather than 0.
        /// </summary>
        public static implicit operator int(TimeAtProcessing value) => value?._property.Value ?? (int)DateTimeOffset.UtcNow.ToUniversalTime().ToUnixTimeSeconds();
        public static implicit operator IppAttribute(TimeAtProcessing value) => value?._attribute;
    }
}
