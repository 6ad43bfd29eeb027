/*
 * Wraps the "printer-uri-supported" attribute so its values can be read and written as System.Uri
 * objects. Each read goes through the property getter, which walks the attribute's current values,
 * keeps only URI values and builds a fresh System.Uri array. Each write turns the given URIs back
 * into strings and stores them with TrySet. Implicit conversions link the wrapper to an attribute
 * collection, a bare attribute and a plain array, and enumeration yields the same URIs as
 * Supported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;

namespace Evritro.Printing.Ipp.Standard.PrinterStatus
{
    /// <summary>
    /// Typed view of "printer-uri-supported" that exposes its values as System.Uri objects.
    /// </summary>
    public class PrinterUriSupported
        : IEnumerable<Uri>
    {
        public const string AttributeName = "printer-uri-supported";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<Uri[]> _property;

        private PrinterUriSupported(IppAttribute attribute)
        {
            _attribute = attribute
                ?? throw new ArgumentNullException(nameof(attribute));
            // Reads skip values that are not URI values, and a stored string that is not an
            // absolute URI makes the System.Uri constructor throw.
            _property = new IppAttributeProperty<Uri[]>(
                () => _attribute.Values
                    .OfType<Attribute.Value.Uri>()
                    .Select(a => new System.Uri(a.Value))
                    .ToArray(),
                v => _attribute.TrySet(v
                    .Select(a => a.ToString())
                    .ToArray()));
        }

        public PrinterUriSupported(Uri[] value) : this(
            new IppAttribute(
                IppAttributeTag.Printer,
                IppAttributeTag.Uri,
                AttributeName,
                value)
        ) { }

        public Uri[] Supported
        {
            get => _property.Value;
            // Assigning null throws from Select before anything is written to the attribute.
            set => _property.Value = value;
        }

        /// <summary>
        /// For two supported URIs a and b this returns "a, b"; with no values it returns an empty
        /// string.
        /// </summary>
        public override string ToString()
            => string.Join(", ", Supported.Select(a => a.ToString()).ToArray());

        /// <summary>
        /// Adds an empty attribute when it is missing, so Supported then returns an empty array.
        /// </summary>
        public static implicit operator PrinterUriSupported(
            IppAttributeCollection collection)
            => (PrinterUriSupported)collection
                .FindAttributeOrAdd(AttributeName, tag: IppAttributeTag.Uri)
                .SetGroupTag(IppAttributeTag.Printer);

        /// <summary>
        /// Unlike the other wrappers, a null attribute reaches the constructor and throws
        /// ArgumentNullException.
        /// </summary>
        public static implicit operator PrinterUriSupported(
            IppAttribute attribute)
            => new PrinterUriSupported(attribute);

        public static implicit operator PrinterUriSupported(
            Uri[] value)
            => new PrinterUriSupported(value);

        /// <summary>
        /// A null wrapper converts to a null array instead of throwing.
        /// </summary>
        public static implicit operator Uri[](
            PrinterUriSupported value) => value?._property.Value;

        public static implicit operator IppAttribute(
            PrinterUriSupported value)
            => value?._attribute;

        /// <summary>
        /// Each enumeration rebuilds the array from the attribute, so changes made after
        /// construction are seen.
        /// </summary>
        public IEnumerator<Uri> GetEnumerator() =>
            _property.Value.OfType<Uri>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
