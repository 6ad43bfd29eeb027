/*
 * Wraps the printer-group identify-actions-supported attribute and exposes its keyword values as a
 * string array. The wrapper shares one IppAttribute with an IppAttributeProperty that reads
 * Keyword values and writes through TrySet. Implicit conversions link it to attribute collections,
 * raw attributes and string arrays, and the collection conversion fetches or adds the attribute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class IdentifyActionSupported : IEnumerable<string>
    {
        public const string AttributeName = "identify-actions-supported";
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<string[]> _property;

        /// <summary>
        /// A null attribute throws ArgumentNullException. Values other than Keyword are left out of
        /// reads.
        /// </summary>
        private IdentifyActionSupported(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            _property = new IppAttributeProperty<string[]>(
                () => _attribute.Values.OfType<Keyword>().Select(a => a.Value).ToArray(),
                v => _attribute.TrySet(v));
        }

        public IdentifyActionSupported(string[] value)
            : this(new IppAttribute(IppAttributeTag.PrinterGroup, IppAttributeTag.Keyword, AttributeName, value))
        {
        }

        public string[] Supported { get => _property.Value; set => _property.Value = value; }

        public override string ToString() => string.Join(", ", Supported);

        /// <summary>
        /// Ordinal, case-insensitive match, so "Display" is found when the printer lists "display".
        /// </summary>
        public bool IsSupported(string identifyAction) => Supported.Contains(identifyAction, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Goes through FindAttributeOrAdd and sets the PrinterGroup tag. The IppAttribute
        /// conversion below then passes the result to the constructor without a null check.
        /// </summary>
        public static implicit operator IdentifyActionSupported(IppAttributeCollection collection)
            => (IdentifyActionSupported)collection.FindAttributeOrAdd(AttributeName, IppAttributeTag.None, IppAttributeTag.Keyword).SetGroupTag(IppAttributeTag.PrinterGroup);

        public static implicit operator IdentifyActionSupported(IppAttribute attribute)
            => new IdentifyActionSupported(attribute);

        public static implicit operator IdentifyActionSupported(string[] value) => new IdentifyActionSupported(value);

        public static implicit operator string[] (IdentifyActionSupported value) => value?._property.Value;

        public static implicit operator IppAttribute(IdentifyActionSupported value) => value?._attribute;

        /// <summary>
        /// OfType&lt;string&gt; skips any null entries in the array.
        /// </summary>
        public IEnumerator<string> GetEnumerator() => _property.Value.OfType<string>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
