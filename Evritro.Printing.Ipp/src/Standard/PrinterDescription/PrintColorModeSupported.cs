/*
 * Wraps the printer attribute that lists supported colour modes as Keyword values and presents it
 * as a string array. The property's reader collects the Keyword values, and its writer passes a
 * new array to TrySet on the same attribute. Supported, ToString and enumeration all read through
 * that property. The conversions link the wrapper with a collection, a bare attribute and a string
 * array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class PrintColorModeSupported : IEnumerable<string>
    {
        public const string AttributeName = "print-color-mode-supported";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<string[]> _property;

        private PrintColorModeSupported(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Values that are not Keyword instances are skipped, so an attribute just added to a
            // collection reads as an empty array.
            _property = new IppAttributeProperty<string[]>(() => _attribute.Values.OfType<Keyword>().Select(a => a.Value).ToArray(), v => _attribute.TrySet(v));
        }

        public PrintColorModeSupported(string[] value) :
            this(new IppAttribute(IppAttributeTag.PrinterAttribute, IppAttributeTag.Keyword, AttributeName, value))
        {
        }

        public string[] Supported
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString()
        {
            // For example, the values "color" and "monochrome" render as "color, monochrome".
            return string.Join(", ", Supported);
        }

        #region Conversions

        public static implicit operator PrintColorModeSupported(IppAttributeCollection collection)
        {
            // Finds or adds the attribute, sets the printer-attribute group tag, and wraps it, so
            // writes reach the collection.
            return (PrintColorModeSupported) collection.FindAttributeOrAdd(AttributeName, IppAttributeTag.Unsupported, IppAttributeTag.Keyword).SetGroupTag(IppAttributeTag.PrinterAttribute);
        }

        public static implicit operator PrintColorModeSupported(IppAttribute attribute)
        {
            return new PrintColorModeSupported(attribute);
        }

        public static implicit operator PrintColorModeSupported(string[] value)
        {
            return new PrintColorModeSupported(value);
        }

        public static implicit operator string[] (PrintColorModeSupported value)
        {
            // A null wrapper converts to null.
            return value?._property.Value;
        }

        public static implicit operator IppAttribute(PrintColorModeSupported value)
        {
            return value?._attribute;
        }

        #endregion

        #region Collection

        public IEnumerator<string> GetEnumerator()
        {
            // OfType drops null entries, so nulls in the array are not enumerated.
            return _property.Value.OfType<string>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
