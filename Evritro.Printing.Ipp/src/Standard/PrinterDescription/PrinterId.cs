/*
 * Wraps the integer printer-id attribute as an int. Wrapping an attribute with no values first
 * stores one Integer from RandomGenerator.Default.Next(1, Int32.MaxValue - 1), so the attribute
 * holds an id before any read. After that, the reader takes the Integer at index 0, and the writer
 * passes a new Integer to Set. Because the collection conversion finds or adds, asking a
 * collection for the id can add and seed the attribute as a side effect.
 */
using System;
using System.Runtime.CompilerServices;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class PrinterId
    {
        public const string AttributeName = "printer-id";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<int> _property;

        /// <summary>
        /// The empty check reads the parameter attribute, which is the same object as _attribute
        /// after the null check.
        /// </summary>
        private PrinterId(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            
            // Add value on empty attribute
            if (attribute.ValueCount() == 0)
                _attribute.Set(new Integer(System.RandomGenerator.Default.Next(1, Int32.MaxValue - 1)));
            
            // Reads expect element 0 to be an Integer; a non-empty attribute holding another value
            // kind is not seeded.
            _property = new IppAttributeProperty<int>(() => _attribute.GetValueAt<Integer>(0).Value, v => _attribute.Set(new Integer(v)));
        }

        /// <summary>
        /// The attribute is created in the printer-attribute group.
        /// </summary>
        public PrinterId(int value) :
            this(new IppAttribute(IppAttributeTag.PrinterAttributes, IppAttributeTag.Integer, AttributeName, value))
        {
        }
        
        public int Id
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString()
        {
            return Id.ToString();
        }

        #region Conversions

        public static implicit operator PrinterId(IppAttributeCollection collection)
        {
            // Finds or adds the attribute and sets the printer-attribute group tag; an added empty one
            // gets a random id from the constructor.
            return (PrinterId) collection.FindAttributeOrAdd(AttributeName, IppAttributeTag.Unsupported, IppAttributeTag.Integer).SetGroupTag(IppAttributeTag.PrinterAttributes);
        }

        public static implicit operator PrinterId(IppAttribute attribute)
        {
            return new PrinterId(attribute);
        }

        public static implicit operator PrinterId(int value)
        {
            return new PrinterId(value);
        }

        public static implicit operator int(PrinterId value)
        {
            // value?._property.Value is a nullable int, so a null wrapper reaches the throw
            // instead of converting to zero.
            return value?._property.Value ?? throw new ArgumentNullException(nameof(value));
        }

        public static implicit operator IppAttribute(PrinterId value)
        {
            return value?._attribute;
        }

        #endregion
    }
}
