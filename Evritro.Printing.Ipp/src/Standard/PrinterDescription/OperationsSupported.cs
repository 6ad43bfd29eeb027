/*
 * Exposes the printer's supported operations as IppOperation values stored in an attribute of Enum
 * values. On read, each Enum value's integer is cast to IppOperation, duplicates are removed and
 * the result is returned as an array. On write, ToEnums runs the reverse, turning each operation
 * into an Enum of its integer, and passes those to TrySet on the same attribute. IsSupported,
 * ToString and enumeration all work from the Supported array. The conversions link the wrapper
 * with a collection, a bare attribute or an operation array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class OperationsSupported : IEnumerable<IppOperation>
    {
        public const string AttributeName = "operations-supported";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<IppOperation[]> _property;

        private OperationsSupported(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            _property = new IppAttributeProperty<IppOperation[]>(() =>
            {
                var result = (_attribute?.Values.OfType<Evritro.Printing.Ipp.Attribute.Value.Enum>() ?? new Evritro.Printing.Ipp.Attribute.Value.Enum[0])
                    .Select(v => (IppOperation)v.Value)
                    .ToArray();
                // Duplicates are removed, and an attribute with no enum values reads as an empty
                // array.
                return result.Distinct().ToArray();
            }, v => _attribute.TrySet(out var attr, ToEnums(v)));
        }

        /// <summary>
        /// The operations are turned into Enum values before the attribute is built, so the
        /// attribute stores Enum values rather than the operations themselves.
        /// </summary>
        public OperationsSupported(IppOperation[] ippOperations) : this(new IppAttribute(IppAttributeTag.PrinterAttribute, IppAttributeTag.Enum, AttributeName, ToEnums(ippOperations)))
        {
        }

        public IppOperation[] Supported
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString()
        {
            return string.Join(", ", Supported);
        }

        /// <summary>
        /// Returns false when no operations are stored.
        /// </summary>
        public bool IsSupported(IppOperation operation)
        {
            // Runs a linear Contains over the de-duplicated array that Supported returns.
            return Supported.Contains(operation);
        }

        #region Conversions

        public static implicit operator OperationsSupported(IppAttributeCollection collection)
        {
            // Finds or adds the attribute with the Enum tag and sets the printer-attribute group
            // tag before the cast wraps it.
            return (OperationsSupported) collection.FindAttributeOrAdd(AttributeName, IppAttributeTag.Unsupported, IppAttributeTag.Enum).SetGroupTag(IppAttributeTag.PrinterAttribute);
        }

        public static implicit operator OperationsSupported(IppAttribute attribute)
        {
            return new OperationsSupported(attribute);
        }

        public static implicit operator OperationsSupported(IppOperation[] ippOperations)
        {
            return new OperationsSupported(ippOperations);
        }

        public static implicit operator IppOperation[](OperationsSupported value)
        {
            // Unlike the attribute conversion below, this throws ArgumentNullException for a null
            // wrapper, and also when the property reads back null.
            return value?._property.Value ?? throw new ArgumentNullException(nameof(value));
        }

        public static implicit operator IppAttribute(OperationsSupported value)
        {
            return value?._attribute;
        }

        #endregion

        #region Collection

        public IEnumerator<IppOperation> GetEnumerator()
        {
            // Enumerates the array read from the property directly, so it yields the same
            // de-duplicated items as Supported, with no null filtering.
            return ((IEnumerable<IppOperation>) _property.Value).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Keeps order and length: operations whose integer values are 2 and 10 become Enum(2) and
        /// Enum(10), in the same positions.
        /// </summary>
        private static Evritro.Printing.Ipp.Attribute.Value.Enum[] ToEnums(IppOperation[] operations)
        {
            return operations.Select(op => new Evritro.Printing.Ipp.Attribute.Value.Enum((int) op)).ToArray();
        }
    }
}
