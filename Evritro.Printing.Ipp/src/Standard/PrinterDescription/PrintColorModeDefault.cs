/*
 * Wraps the single-valued default colour mode attribute as one string. The reader takes the first
 * value as a Keyword, and the writer passes a new Keyword to Set, so Value, ToString and the
 * string conversion all go through element 0. Unlike the supported-list wrappers, the collection
 * conversion only looks the attribute up and yields null when it is missing.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class PrintColorModeDefault
    {
        public const string AttributeName = "print-color-mode-default";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<string> _property;

        private PrintColorModeDefault(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Reading expects a Keyword at index 0, and unlike the name and location wrappers,
            // nothing stores a value in an empty attribute here.
            _property = new IppAttributeProperty<string>(() => _attribute.GetValueAt<Keyword>(0).Value, v => _attribute.Set(new Keyword(v)));
        }
        
        public PrintColorModeDefault(string value) : 
            this(new IppAttribute(IppAttributeTag.PrinterAttribute,IppAttributeTag.Keyword,AttributeName, value))
        {
        }

        public string Value
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString()
        {
            return Value;
        }

        #region Conversions

        public static implicit operator PrintColorModeDefault(IppAttributeCollection collection)
        {
            // The ?. stops on a missing attribute, and casting that null goes through the
            // attribute conversion below, which returns null instead of constructing.
            return (PrintColorModeDefault) collection.FindAttribute(AttributeName, IppAttributeTag.Unsupported, IppAttributeTag.Keyword)?.SetGroupTag(IppAttributeTag.PrinterAttribute);
        }

        public static implicit operator PrintColorModeDefault(IppAttribute attribute)
        {
            return attribute != null ? new PrintColorModeDefault(attribute) : null;
        }

        public static implicit operator PrintColorModeDefault(string value)
        {
            return new PrintColorModeDefault(value);
        }

        public static implicit operator string(PrintColorModeDefault value)
        {
            // Throws for a null wrapper and for a null value, so callers that may get a missing
            // attribute should check the wrapper first.
            return value?._property.Value ?? throw new ArgumentNullException(nameof(value));
        }

        public static implicit operator IppAttribute(PrintColorModeDefault value)
        {
            return value?._attribute;
        }

        #endregion
    }
}
