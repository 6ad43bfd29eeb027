/*
 * Typed wrapper over the "job-originating-user-name" attribute. Its getter and setter work on the
 * attribute's first Name value, so edits land in whatever attribute or collection the wrapper came
 * from. It converts from a string, an attribute or a collection, and back to string or
 * IppAttribute.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;

namespace Evritro.Printing.Ipp.Standard.JobStatus
{
    public class JobOriginatingUserName
    {
        public const string AttributeName = "job-originating-user-name";
        
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<string> _property;

        private JobOriginatingUserName(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));

            // An attribute with no values is filled with "anonymous" in place, so reading UserName
            // afterwards yields "anonymous" rather than failing on a missing value 0.
            if (_attribute.ValueCount() == 0)
            {
                _attribute.Set("anonymous");
            }

            _property = new IppAttributeProperty<string>(
                get: () => _attribute.GetValueAt<Attribute.Value.Name>(0).Value,
                set: v => _attribute.Set(new Attribute.Value.Name(v))
            );
        }

        public JobOriginatingUserName(string value) : this(new IppAttribute(IppAttributeTag.Job, IppAttributeTag.NameWithoutLanguage, AttributeName, value)) { }

        public string UserName
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString() => UserName;

        /// <summary>
        /// The returned attribute gets its group tag set to Job before being wrapped, even when it
        /// already existed with another group.
        /// </summary>
        public static implicit operator JobOriginatingUserName(IppAttributeCollection collection)
            => (JobOriginatingUserName) collection.FindAttributeOrAdd(AttributeName, default(IppAttributeTag), IppAttributeTag.NameWithoutLanguage).SetGroupTag(IppAttributeTag.Job);
        /// <summary>
        /// Null attribute in, null wrapper out.
        /// </summary>
        public static implicit operator JobOriginatingUserName(IppAttribute attribute) => attribute != null ? new JobOriginatingUserName(attribute) : null;
        public static implicit operator JobOriginatingUserName(string value) => new JobOriginatingUserName(value);

        /// <summary>
        /// Null-safe: a null wrapper gives a null string.
        /// </summary>
        public static implicit operator string(JobOriginatingUserName value) => value?._property.Value;
        public static implicit operator IppAttribute(JobOriginatingUserName value) => value?._attribute;
    }
}
