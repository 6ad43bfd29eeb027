/*
 * Typed wrapper over the multi-valued "job-state-reasons" attribute. It folds its keyword values
 * into one IppJobStateReasons flags value and splits flags back into one keyword per display name.
 * The wrapper also enumerates those display names as strings. Conversions cover the flags enum,
 * IppAttribute and collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;

namespace Evritro.Printing.Ipp.Standard.JobStatus
{
    public class JobStateReasons : IEnumerable<string>
    {
        public const string AttributeName = "job-state-reasons";
        
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<IppJobStateReasons> _property;

        private JobStateReasons(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));

            // An empty attribute is given the display name of None, so reading Reasons never
            // starts from a value-less attribute.
            if (attribute.ValueCount() == 0)
            {
                _attribute.Set(((IppJobStateReasons.None)).GetDisplayName());
            }

            // Getter ORs together every keyword whose name maps to a member, starting from None.
            // With two recognised keywords the result has both flags set, and an unrecognised
            // keyword adds nothing. Setter replaces all values with one Keyword per display name
            // of v.
            _property = new IppAttributeProperty<IppJobStateReasons>(
                get: () => _attribute.Values.OfType<Attribute.Value.Keyword>().Aggregate(IppJobStateReasons.None, (state, v) => EnumExtensions.TryGetEnumFromName<IppJobStateReasons>(v.Value, out var t) ? (state |= t) : state),
                set: v => _attribute.Set(v.GetDisplayNames().Select(k => new Attribute.Value.Keyword(k)).ToArray())
            );
        }

        /// <summary>
        /// Builds a new Job-group keyword attribute with one Keyword value per display name of the
        /// flags.
        /// </summary>
        public JobStateReasons(IppJobStateReasons value) : this(new IppAttribute(IppAttributeTag.Job, IppAttributeTag.Keyword, AttributeName, value.GetDisplayNames().Select(k => new Attribute.Value.Keyword(k)).ToArray())) { }

        public IppJobStateReasons Reasons
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString() => Reasons.ToString();

        /// <summary>
        /// The attribute returned for the name is moved to the Job group before wrapping, so
        /// Reasons edits that collection entry.
        /// </summary>
        public static implicit operator JobStateReasons(IppAttributeCollection collection)
            => (JobStateReasons)collection.FindAttributeOrAdd(AttributeName, default(IppAttributeTag), IppAttributeTag.Keyword).SetGroupTag(IppAttributeTag.Job);
        public static implicit operator JobStateReasons(IppAttribute attribute) => attribute != null ? new JobStateReasons(attribute) : null;
        public static implicit operator JobStateReasons(IppJobStateReasons value) => new JobStateReasons(value);

        /// <summary>
        /// Throws for a null wrapper, because the flags enum has no null.
        /// </summary>
        public static implicit operator IppJobStateReasons(JobStateReasons value) => value == null ? throw new ArgumentNullException(nameof(value)) : value._property.Value;
        public static implicit operator IppAttribute(JobStateReasons value) => value?._attribute;

        /// <summary>
        /// Recomputes the flags on each enumeration and yields their display names, with OfType
        /// dropping any null entries.
        /// </summary>
        public IEnumerator<string> GetEnumerator() => _property.Value.GetDisplayNames().OfType<string>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
