/*
 * Presents the printer's copies-supported attribute as a (lower, upper) pair backed by a single
 * range-of-integer value. Every conversion ends in the private constructor, which keeps the
 * wrapped attribute, fills it with 1 through int.MaxValue if it holds no values, and links Value
 * to the attribute's first range, so reads and writes go straight to the shared attribute rather
 * than to a copy held by the wrapper.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using Range = Evritro.Printing.Ipp.Attribute.Value.Range;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class CopiesSupported
    {
        public const string AttributeName = "copies-supported";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<
            (int lower, int upper)> _property;

        private CopiesSupported(IppAttribute attribute)
        {
            _attribute = attribute
                ?? throw new ArgumentNullException(nameof(attribute));

            // An attribute that was found empty, or just added by the collection conversion, gets
            // the full default range, so the getter has a range at index 0 to read.
            if (_attribute.ValueCount() == 0)
            {
                _attribute.Set(
                    new Range(1, int.MaxValue));
            }

            _property = new IppAttributeProperty<
                (int lower, int upper)>(
                () =>
                {
                    var range = _attribute
                        .GetValueAt<Range>(0);

                    return (range.Lower, range.Upper);
                },
                v => _attribute
                    .TrySet(out _, new Range(v.lower, v.upper)));
        }

        public CopiesSupported(int lower, int upper) : this(
            new IppAttribute(
                IppAttributeTag.Printer,
                IppAttributeTag.RangeOfInteger,
                AttributeName,
                new Range(lower, upper))
        ) { }

        public (int lower, int upper) Value
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        /// <summary>
        /// Example: a range of 1 to 99 prints as "1 &lt;= Copies &lt;= 99".
        /// </summary>
        public override string ToString()
            => $"{Value.lower} <= Copies <= {Value.upper}";

        /// <summary>
        /// Looks up copies-supported, adding it with the range-of-integer tag when missing, marks
        /// it as a printer attribute and wraps it, so the wrapper edits the collection's own
        /// attribute.
        /// </summary>
        public static implicit operator CopiesSupported(
            IppAttributeCollection collection)
            => (CopiesSupported)collection
                .FindAttributeOrAdd(AttributeName, tag: IppAttributeTag.RangeOfInteger)
                .SetGroupTag(IppAttributeTag.Printer);

        public static implicit operator CopiesSupported(
            IppAttribute attribute)
            => new CopiesSupported(attribute);

        public static implicit operator CopiesSupported(
            (int lower, int upper) value)
            => new CopiesSupported(value.lower, value.upper);

        /// <summary>
        /// Converting a null wrapper to the tuple throws ArgumentNullException, whereas converting
        /// it to IppAttribute yields null.
        /// </summary>
        public static implicit operator (int lower, int upper)(
            CopiesSupported value) => value?._property.Value
        ?? throw new ArgumentNullException(nameof(value));

        public static implicit operator IppAttribute(
            CopiesSupported value)
            => value?._attribute;

        public void Deconstruct(out int lower, out int upper)
        {
            lower = _property.Value.lower;
            upper = _property.Value.upper;
        }
    }
}
