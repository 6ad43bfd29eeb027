/*
 * Typed wrapper over the "job-printer-uri" attribute that maps value 0 to and from System.Uri.
 * Unlike the name wrappers, it writes no default when the attribute is empty. Conversions cover
 * Uri, IppAttribute and collections, with the collection path forcing the Job group tag.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;

namespace Evritro.Printing.Ipp.Standard.JobStatus
{
    public class JobPrinterUri
    {
        public const string AttributeName = "job-printer-uri";
        
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<Uri> _property;

        private JobPrinterUri(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));

            // Each read builds a new System.Uri from the stored value, and yields null when
            // TryGetValueAt finds no Uri value at index 0. Setting null hands null to Set.
            _property = new IppAttributeProperty<Uri>(
                get: () => _attribute.TryGetValueAt<Attribute.Value.Uri>(0, out var uri) ? new Uri(uri.Value) : null,
                set: v => _attribute.Set(v != null ? new Attribute.Value.Uri(v) : null)
            );
        }

        public JobPrinterUri(Uri value) : this(new IppAttribute(IppAttributeTag.Job, IppAttributeTag.Uri, AttributeName, value)) { }

        public Uri Uri
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString() => Uri.ToString();

        /// <summary>
        /// Looks the attribute up by name with a Uri value tag and sets its group to Job before
        /// wrapping.
        /// </summary>
        public static implicit operator JobPrinterUri(IppAttributeCollection collection)
            => (JobPrinterUri) collection.FindAttributeOrAdd(AttributeName, default(IppAttributeTag), IppAttributeTag.Uri).SetGroupTag(IppAttributeTag.Job);
        public static implicit operator JobPrinterUri(IppAttribute attribute) => attribute != null ? new JobPrinterUri(attribute) : null;
        public static implicit operator JobPrinterUri(Uri value) => new JobPrinterUri(value);

        /// <summary>
        /// A null wrapper converts to a null Uri.
        /// </summary>
        public static implicit operator Uri(JobPrinterUri value) => value?._property.Value;
        public static implicit operator IppAttribute(JobPrinterUri value) => value?._attribute;
    }
}
