/*
 * Wraps the printer-state attribute so that its first enum value reads and writes as an
 * IppPrinterState. The private constructor keeps the attribute, stores Idle when it has no values,
 * and binds State to value index 0, casting through int in both directions.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using Enum = Evritro.Printing.Ipp.Attribute.Value.Enum;

namespace Evritro.Printing.Ipp.Standard.PrinterStatus
{
    public class PrinterState
    {
        public const string AttributeName = "printer-state";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<IppPrinterState> _property;

        private PrinterState(IppAttribute attribute)
        {
            _attribute = attribute
                ?? throw new ArgumentNullException(nameof(attribute));

            // The collection conversion may add the attribute empty, so Idle is stored to give the
            // getter a value to read.
            if (attribute.ValueCount() == 0)
            {
                _attribute.Set(
                    new Enum((int)IppPrinterState.Idle));
            }

            _property = new IppAttributeProperty<IppPrinterState>(
                () => (IppPrinterState)_attribute
                    .GetValueAt<Enum>(0)
                    .Value,
                v => _attribute.Set(
                    new Enum((int)v)));
        }

        public PrinterState(IppPrinterState value) : this(
            new IppAttribute(
                IppAttributeTag.Printer,
                IppAttributeTag.Enum,
                AttributeName,
                (int)value)
        ) { }

        public IppPrinterState State
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString() => State.ToString();

        /// <summary>
        /// A missing printer-state is added with the enum tag, marked as a printer attribute and
        /// then wrapped, so a freshly added attribute reads as Idle.
        /// </summary>
        public static implicit operator PrinterState(
            IppAttributeCollection collection)
            => (PrinterState)collection
                .FindAttributeOrAdd(AttributeName, tag: IppAttributeTag.Enum)
                .SetGroupTag(IppAttributeTag.Printer);

        /// <summary>
        /// A null attribute maps to a null wrapper rather than throwing.
        /// </summary>
        public static implicit operator PrinterState(
            IppAttribute attribute)
            => attribute == null ? (PrinterState)null : new PrinterState(attribute);

        public static implicit operator PrinterState(
            IppPrinterState value)
            => new PrinterState(value);

        /// <summary>
        /// Reading a null wrapper as IppPrinterState throws ArgumentNullException.
        /// </summary>
        public static implicit operator IppPrinterState(
            PrinterState value)
            => value?._property.Value
                ?? throw new ArgumentNullException(nameof(value));

        public static implicit operator IppAttribute(
            PrinterState value)
            => value?._attribute;
    }
}
