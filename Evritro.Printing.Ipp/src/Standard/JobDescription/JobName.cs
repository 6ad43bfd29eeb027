/*
 * Typed wrapper over the "job-name" IppAttribute. Reads and writes go straight to the wrapped
 * attribute's first Name value, so a wrapper obtained from a collection edits that collection's
 * attribute in place. Wrappers come from a string (a new Job-group nameWithoutLanguage attribute),
 * from an existing attribute, or from a collection. They convert back to string or to
 * IppAttribute, and the extension methods expose the collection form as GetJobName.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;

namespace Evritro.Printing.Ipp.Standard.JobDescription
{
    public class JobName
    {
        public const string AttributeName = "job-name";
        
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<string> _property;

        private JobName(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));

            // An attribute with no values gets "Untitled" written into it, which mutates the
            // caller's attribute, so the getter has a value at index 0 to read.
            if (_attribute.ValueCount() == 0)
            {
                _attribute.Set("Untitled");
            }

            _property = new IppAttributeProperty<string>(
                get: () => _attribute.GetValueAt<Attribute.Value.Name>(0).Value,
                set: v => _attribute.Set(new Attribute.Value.Name(v))
            );
        }

        public JobName(string value) : this(new IppAttribute(IppAttributeTag.Job, IppAttributeTag.NameWithoutLanguage, AttributeName, value)) { }

        public string Name
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString() => Name;

        /// <summary>
        /// Takes the attribute FindAttributeOrAdd returns for this name, sets its group tag to Job,
        /// and wraps it through the IppAttribute conversion below.
        /// </summary>
        public static implicit operator JobName(IppAttributeCollection collection) 
            => (JobName) collection.FindAttributeOrAdd(AttributeName, default(IppAttributeTag), IppAttributeTag.NameWithoutLanguage).SetGroupTag(IppAttributeTag.Job);
        /// <summary>
        /// A null attribute gives a null wrapper instead of an ArgumentNullException from the
        /// constructor.
        /// </summary>
        public static implicit operator JobName(IppAttribute attribute) => attribute != null ? new JobName(attribute) : null;
        public static implicit operator JobName(string value) => new JobName(value);
        
        /// <summary>
        /// A null wrapper converts to a null string.
        /// </summary>
        public static implicit operator string(JobName value) => value?._property.Value;
        public static implicit operator IppAttribute(JobName value) => value?._attribute;
    }

    public static class IppAttributeCollectionExtensions
    {
        /// <summary>
        /// Reads the Attributes property, then relies on the collection conversion above.
        /// </summary>
        public static JobName GetJobName(this IIppAttributeCollectionProperty collection) => collection.Attributes;
        public static JobName GetJobName(this IppAttributeCollection collection) => collection;
    }
}
