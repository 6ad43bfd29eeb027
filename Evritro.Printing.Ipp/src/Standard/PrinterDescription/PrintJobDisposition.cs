/*
 * Reads the print-job-disposition collection attribute and exposes its save-disposition member as
 * a string. Instances come from an attribute collection, a Collection or a SaveDisposition, and
 * Type reaches the member through the SaveDisposition conversions.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using System;
using static Evritro.Printing.Ipp.Attribute.Extensions.IppAttributeExtensions;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class PrintJobDisposition
    {
        /// <summary>
        /// Built from an empty, memberless collection through the Collection conversion below.
        /// </summary>
        public static readonly PrintJobDisposition DefaultInstance = new Collection(IppAttributeTag.PrinterAttributes, "print-job-disposition");

        public const string AttributeName = "print-job-disposition";
        private readonly Collection _collection;
        private SaveDisposition _saveDisposition;

        private PrintJobDisposition(Collection collection)
        {
            _collection = collection ?? throw new ArgumentNullException(nameof(collection));
            // For a 1setOf only the first collection is kept, and the IppAttribute conversion
            // later returns that inner collection, not the outer one.
            if (_collection.Is1SetOf()) _collection = _collection.GetValueAt<Collection>(0);
        }

        public PrintJobDisposition(SaveDisposition saveDisposition) :
            this(
                new Collection(
                    IppAttributeTag.PrinterAttributes,
                    "print-job-disposition"
                )
                .Add(
                    (MemberName)saveDisposition
                )
            )
        { }

        public string Type
        {
            get
            {
                // The SaveDisposition wrapper is made from the collection on first read and
                // cached; its string is still read from the member each time.
                return _saveDisposition ??= _collection;
            }
        }


        /// <summary>
        /// Null when FindAttribute returns nothing or the match is not a Collection; a match has
        /// its group tag set to PrinterAttributes before wrapping.
        /// </summary>
        public static implicit operator PrintJobDisposition(IppAttributeCollection collection) => collection.FindAttribute(
            AttributeName,
            IppAttributeTag.Unsupported,
            IppAttributeTag.BeginCollection
        )?.SetGroupTag(IppAttributeTag.PrinterAttributes) as Collection;

        public static implicit operator PrintJobDisposition(Collection collection) => collection == null ? null : new PrintJobDisposition(collection);

        public static implicit operator IppAttribute(PrintJobDisposition value) => value?._collection;
    }
}
