/*
 * Wraps the printer-group finishings-supported attribute and translates between its Enum values
 * and IppFinishings. Writes go through ToEnums, which turns each IppFinishings into an Enum of its
 * integer value before passing the set to TrySet. Reads go through ReadFinishings, which casts the
 * Enum integers back and removes duplicates. The collection conversion fetches or adds the
 * attribute and sets its group before wrapping. The array conversion throws on a null wrapper
 * rather than returning null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Value;
using Enum = Evritro.Printing.Ipp.Attribute.Value.Enum;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class FinishingsSupported : IEnumerable<IppFinishings>
    {
        public const string AttributeName = "finishings-supported";
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<IppFinishings[]> _property;

        private FinishingsSupported(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Reads use ReadFinishings. Writes go through ToEnums, so a null array given to the
            // setter throws ArgumentNullException from Select before TrySet runs. The out value of
            // TrySet is discarded.
            _property = new IppAttributeProperty<IppFinishings[]>(ReadFinishings, v => _attribute.TrySet(out _, ToEnums(v)));
        }

        /// <summary>
        /// ToEnums runs before the attribute is created, so a null array throws
        /// ArgumentNullException here too.
        /// </summary>
        public FinishingsSupported(IppFinishings[] finishings)
            : this(new IppAttribute(IppAttributeTag.PrinterGroup, IppAttributeTag.Enum, AttributeName, ToEnums(finishings)))
        {
        }

        public IppFinishings[] Supported { get => _property.Value; set => _property.Value = value; }

        public override string ToString() => string.Join(", ", Supported);

        /// <summary>
        /// Compares with default enum equality against the de-duplicated list from ReadFinishings.
        /// </summary>
        public bool IsSupported(IppFinishings finishing) => Supported.Contains(finishing);

        public static implicit operator FinishingsSupported(IppAttributeCollection collection)
            => (FinishingsSupported)collection.FindAttributeOrAdd(AttributeName, IppAttributeTag.None, IppAttributeTag.Enum).SetGroupTag(IppAttributeTag.PrinterGroup);

        public static implicit operator FinishingsSupported(IppAttribute attribute)
            => new FinishingsSupported(attribute);

        public static implicit operator FinishingsSupported(IppFinishings[] finishings) => new FinishingsSupported(finishings);

        /// <summary>
        /// A null wrapper throws ArgumentNullException here, while the IppAttribute conversion
        /// below returns null for the same input.
        /// </summary>
        public static implicit operator IppFinishings[] (FinishingsSupported value) => value?._property.Value
            ?? throw new ArgumentNullException(nameof(value));

        public static implicit operator IppAttribute(FinishingsSupported value) => value?._attribute;

        /// <summary>
        /// Each value becomes an Enum of its integer, for example a finishing whose value is 4
        /// becomes Enum(4).
        /// </summary>
        private static Enum[] ToEnums(IppFinishings[] operations) => operations.Select(op => new Enum((int)op)).ToArray();

        public IEnumerator<IppFinishings> GetEnumerator() => ((IEnumerable<IppFinishings>)_property.Value).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Casts each Enum integer to IppFinishings and drops repeats, so stored values 4, 5, 4
        /// read back as 4 and 5. No Enum values gives an empty array, and values of other kinds are
        /// ignored.
        /// </summary>
        private IppFinishings[] ReadFinishings()
        {
            var f = _attribute?.Values.OfType<Enum>() ?? Array.Empty<Enum>();
            var fs = f.Select(v => (IppFinishings)v.Value).ToArray();
            return fs.Length > 0 ? fs.Distinct().ToArray() : Array.Empty<IppFinishings>();
        }
    }
}
