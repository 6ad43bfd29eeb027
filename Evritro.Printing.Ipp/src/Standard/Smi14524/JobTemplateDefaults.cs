/*
 * Wraps the smi14524-job-template-defaults attribute as a list of keyword strings that can be
 * read, replaced and enumerated. The private constructor binds Defaults to the attribute's keyword
 * values, and the conversions from an attribute, a string array or a collection all reach it; the
 * extension class at the end offers the same collection lookup as a method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.Smi14524
{
    public class JobTemplateDefaults
        : IEnumerable<string>
    {
        public const string AttributeName = "smi14524-job-template-defaults";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<string[]> _property;

        private JobTemplateDefaults(IppAttribute attribute)
        {
            _attribute = attribute
                ?? throw new ArgumentNullException(nameof(attribute));
            // Values that are not keywords are left out, so an attribute holding two keywords and
            // one integer reads back as two strings; each read builds a new array.
            _property = new IppAttributeProperty<string[]>(
                () => _attribute.Values
                    .OfType<Keyword>()
                    .Select(a => a.Value)
                    .ToArray(),
                v => _attribute.TrySet(v));
        }

        /// <summary>
        /// Called with no arguments, params passes an empty array.
        /// </summary>
        public JobTemplateDefaults(params string[] value) : this(
            new IppAttribute(
                IppAttributeTag.Printer,
                IppAttributeTag.Keyword,
                AttributeName,
                value)
        ) { }

        public string[] Defaults
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        /// <summary>
        /// Example: the keywords media and sides give "media, sides".
        /// </summary>
        public override string ToString() => string.Join(", ", Defaults);

        /// <summary>
        /// Only an existing keyword attribute is wrapped; if it is absent, the result is null.
        /// </summary>
        public static implicit operator JobTemplateDefaults(
            IppAttributeCollection collection)
            => (JobTemplateDefaults)collection
                .FindAttribute(AttributeName, tag: IppAttributeTag.Keyword)
                ?.SetGroupTag(IppAttributeTag.Printer);

        public static implicit operator JobTemplateDefaults(
            IppAttribute attribute)
            => attribute == null ? (JobTemplateDefaults)null : new JobTemplateDefaults(attribute);

        public static implicit operator JobTemplateDefaults(
            string[] value)
            => new JobTemplateDefaults(value);

        public static implicit operator string[](
            JobTemplateDefaults value) => value?._property.Value;

        public static implicit operator IppAttribute(
            JobTemplateDefaults value)
            => value?._attribute;

        /// <summary>
        /// OfType&lt;string&gt; skips any null entries in the array.
        /// </summary>
        public IEnumerator<string> GetEnumerator()
            => _property.Value.OfType<string>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public static class IppAttributeCollectionExtensions
    {
        public static JobTemplateDefaults GetJobTemplateDefaults(
            this IIppAttributeCollectionProperty collection)
            => (JobTemplateDefaults)collection.Attributes;

        public static JobTemplateDefaults GetJobTemplateDefaults(
            this IppAttributeCollection collection)
            => (JobTemplateDefaults)collection;
    }
}
