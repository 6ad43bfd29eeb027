/*
 * Wraps the printer-group job-creation-attributes-supported attribute and exposes its keyword
 * values as a string array. An IppAttributeProperty over the single IppAttribute reads Keyword
 * values and writes through TrySet. Implicit conversions link the wrapper to attribute
 * collections, raw attributes and string arrays. Lookups from a collection use FindAttribute, and
 * a null attribute yields a null wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class JobCreationAttributesSupported : IEnumerable<string>
    {
        public const string AttributeName = "job-creation-attributes-supported";
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<string[]> _property;

        /// <summary>
        /// Throws ArgumentNullException on a null attribute. Reads ignore any value that is not a
        /// Keyword.
        /// </summary>
        private JobCreationAttributesSupported(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            _property = new IppAttributeProperty<string[]>(
                () => _attribute.Values.OfType<Keyword>().Select(a => a.Value).ToArray(),
                v => _attribute.TrySet(v));
        }

        /// <summary>
        /// Builds a new printer-group attribute with the Keyword value tag from the given strings.
        /// </summary>
        public JobCreationAttributesSupported(string[] value)
            : this(new IppAttribute(IppAttributeTag.PrinterGroup, IppAttributeTag.Keyword, AttributeName, value))
        {
        }

        public string[] Supported { get => _property.Value; set => _property.Value = value; }

        public override string ToString() => string.Join(", ", Supported);

        /// <summary>
        /// Ordinal, case-insensitive comparison, so "Copies" matches a listed "copies".
        /// </summary>
        public bool IsSupported(string attribute) => Supported.Contains(attribute, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Unlike the fetch-or-add wrappers, this lookup does not add the attribute. The conversion
        /// below decides what a missing result becomes.
        /// </summary>
        public static implicit operator JobCreationAttributesSupported(IppAttributeCollection collection)
            => (JobCreationAttributesSupported)collection.FindAttribute(AttributeName, IppAttributeTag.None, IppAttributeTag.Keyword);

        /// <summary>
        /// Returns null for a null attribute, which is how a collection lookup that finds nothing
        /// becomes a null wrapper rather than an exception.
        /// </summary>
        public static implicit operator JobCreationAttributesSupported(IppAttribute attribute)
            => attribute != null ? new JobCreationAttributesSupported(attribute) : null;

        public static implicit operator JobCreationAttributesSupported(string[] value) => new JobCreationAttributesSupported(value);

        public static implicit operator string[] (JobCreationAttributesSupported value) => value?._property.Value;

        public static implicit operator IppAttribute(JobCreationAttributesSupported value) => value?._attribute;

        /// <summary>
        /// Null entries are skipped by OfType&lt;string&gt;.
        /// </summary>
        public IEnumerator<string> GetEnumerator() => _property.Value.OfType<string>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
