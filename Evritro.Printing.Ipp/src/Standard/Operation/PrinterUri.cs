/*
 * Wraps the IPP "printer-uri" operation attribute as a System.Uri. It is built from a System.Uri,
 * wrapped around an existing IppAttribute, or found in a collection by name, the operation group
 * and the Uri tag. Its IppAttributeProperty is the only one in these wrappers that treats a
 * missing value as null. It uses TryGetValueAt and maps null back through Set.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.Operation
{
    public class PrinterUri 
    {
        public const string AttributeName = "printer-uri";

        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<System.Uri?> _property;

        /// <summary>
        /// A null attribute throws ArgumentNullException. No default URI is written into an
        /// attribute that has no values.
        /// </summary>
        private PrinterUri(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException("attribute");
            // The getter returns null when there is no Uri at index 0, and otherwise builds a new
            // System.Uri from the stored value on each read. The setter passes a new Uri value, or
            // null when given null, to Set.
            _property = new IppAttributeProperty<System.Uri?>(() => _attribute.TryGetValueAt(0,out Evritro.Printing.Ipp.Attribute.Value.Uri? v)?new System.Uri(v!.Value):null, v => _attribute.Set(v!=null?new Evritro.Printing.Ipp.Attribute.Value.Uri(v):null));
        }

        /// <summary>
        /// Builds an attribute in the operation group with the Uri value tag.
        /// </summary>
        public PrinterUri(System.Uri value) 
            : this(new IppAttribute(IppAttributeTag.OperationAttributesTag, IppAttributeTag.Uri, AttributeName, value))
        {
        }

        public System.Uri? Uri 
        { 
            get => _property.Value; 
            set => _property.Value = value; 
        }

        public override string ToString()
        {
            return Uri.ToString();
        }

        public static implicit operator PrinterUri?(IppAttributeCollection collection)
        {
            // The search needs the name, the operation group and the Uri tag. A null result passes
            // through as null.
            return (PrinterUri?)collection.FindAttribute(PrinterUri.AttributeName, IppAttributeTag.OperationAttributesTag, IppAttributeTag.Uri);
        }

        public static implicit operator PrinterUri?(IppAttribute? attribute)
        {
            return (attribute != null) ? new PrinterUri(attribute) : null;
        }

        /// <summary>
        /// Unlike the other wrappers, this conversion is declared to return a non-nullable
        /// PrinterUri.
        /// </summary>
        public static implicit operator PrinterUri(System.Uri value)
        {
            return new PrinterUri(value);
        }

        public static implicit operator System.Uri?(PrinterUri? value)
        {
            // A null instance converts to a null Uri, not to an exception.
            return value == null ? null : value._property.Value;
        }

        public static implicit operator IppAttribute?(PrinterUri? value)
        {
            return value == null ? null : value._attribute;
        }
    }
}
