/*
 * Wraps the printer-make-and-model text attribute as a read-write string. The wrapper holds one
 * IppAttribute, gives it a value if it has none, and reads or replaces its first value. Implicit
 * conversions come from an attribute collection, an attribute or a string and lead back to string
 * or IppAttribute.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using System;
using static Evritro.Printing.Ipp.Attribute.Extensions.IppAttributeExtensions;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class PrinterMakeAndModel
    {
        public const string AttributeName = "printer-make-and-model";

        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<string> _property;

        private PrinterMakeAndModel(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // An attribute with no values is given "Unknown", so MakeAndModel then returns
            // "Unknown".
            if (_attribute.ValueCount() == 0) _attribute.Set(new string[] { "Unknown" });
            // Reading takes ToString of the first value; writing replaces all values with one, so
            // a two-value attribute holds a single value after a set.
            _property = new IppAttributeProperty<string>(() => _attribute.GetValueAt<IIppAttributeValue>(0).ToString(), v => _attribute.Set(new string[] { v }));
        }

        /// <summary>
        /// New attributes carry the TextWithoutLanguage value tag in the PrinterAttributes group.
        /// </summary>
        public PrinterMakeAndModel(string value) :
            this(
                new IppAttribute(
                    IppAttributeTag.PrinterAttributes,
                    IppAttributeTag.TextWithoutLanguage,
                    AttributeName,
                    new string[] { value }
                )
            )
        { }

        public string MakeAndModel
        {
            get
            {
                return _property.Value;
            }
            set
            {
                _property.Value = value;
            }
        }

        public override string ToString() => MakeAndModel;


        /// <summary>
        /// The cast runs the IppAttribute conversion below, so a null lookup result gives null
        /// rather than a wrapper.
        /// </summary>
        public static implicit operator PrinterMakeAndModel(IppAttributeCollection collection) => (PrinterMakeAndModel)collection.FindAttribute(
            AttributeName,
            IppAttributeTag.PrinterAttributes,
            IppAttributeTag.Unsupported
        );

        public static implicit operator PrinterMakeAndModel(IppAttribute attribute) => attribute == null ? null : new PrinterMakeAndModel(attribute);

        public static implicit operator PrinterMakeAndModel(string value) => new PrinterMakeAndModel(value);

        public static implicit operator string(PrinterMakeAndModel value) => value?._property.Value;
        public static implicit operator IppAttribute(PrinterMakeAndModel value) => value?._attribute;

    }
}
