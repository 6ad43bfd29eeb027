/*
 * Reads the print-job-document-disposition collection attribute and exposes its save-disposition
 * member as a string and its save-info member as a SaveInfo. The wrapper keeps one inner
 * Collection, unwrapping a 1setOf to its first entry. Each member wrapper is created from that
 * collection on first access and then cached.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using System;
using static Evritro.Printing.Ipp.Attribute.Extensions.IppAttributeExtensions;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class PrintJobDocumentDisposition
    {
        public const string AttributeName = "print-job-document-disposition";
        /// <summary>
        /// Starts as an empty collection, converted through the Collection operator.
        /// </summary>
        public static readonly PrintJobDocumentDisposition DefaultInstance = new Collection(IppAttributeTag.PrinterAttributes, "print-job-document-disposition");
        private readonly Collection _collection;

        private PrintJobDocumentDisposition(Collection collection)
        {
            _collection = collection ?? throw new ArgumentNullException(nameof(collection));
            if (_collection.Is1SetOf()) _collection = _collection.GetValueAt<Collection>(0);
        }

        /// <summary>
        /// Either argument may be null; the MemberName conversions turn a null wrapper into a null
        /// member before Add receives it.
        /// </summary>
        public PrintJobDocumentDisposition(SaveDisposition saveDisposition = null, SaveInfo saveInfo = null) :
            this(
                new Collection(
                    IppAttributeTag.PrinterAttributes,
                    "print-job-document-disposition"
                )
                .Add(
                    (MemberName)saveDisposition,
                    (MemberName)saveInfo
                )
            )
        { }

        private SaveDisposition _saveDisposition;
        public string Type
        {
            get
            {
                return _saveDisposition ??= _collection;
            }
        }

        private SaveInfo _saveInfo;
        public SaveInfo SaveInfo
        {
            get
            {
                // Made once through the SaveInfo(Collection) conversion; later reads reuse the
                // same wrapper and so the same member.
                return _saveInfo ??= _collection;
            }
        }

        /// <summary>
        /// A FindAttribute result of null, or a match that is not a collection, gives null; a match
        /// is retagged to PrinterAttributes first.
        /// </summary>
        public static implicit operator PrintJobDocumentDisposition(IppAttributeCollection collection) => collection.FindAttribute(
            AttributeName,
            IppAttributeTag.Unsupported,
            IppAttributeTag.BeginCollection
        )?.SetGroupTag(IppAttributeTag.PrinterAttributes) as Collection;

        public static implicit operator PrintJobDocumentDisposition(Collection collection) => collection == null ? null : new PrintJobDocumentDisposition(collection);

        public static implicit operator IppAttribute(PrintJobDocumentDisposition value) => value?._collection;
    }
}
