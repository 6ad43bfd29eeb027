/*
 * Lets code fetch the printer-state, printer-uri-supported and printer-uuid wrappers either from a
 * bare attribute collection or from an object that exposes one through Attributes.
 */
using Evritro.Printing.Ipp.Attribute;

namespace Evritro.Printing.Ipp.Standard.PrinterStatus
{
    public static class IppAttributeCollectionExtensions
    {
        /// <summary>
        /// Each method only casts, so lookup rules come from the wrapper: printer-state is added
        /// when missing, while printer-uuid gives null.
        /// </summary>
        public static PrinterState GetPrinterState(
            this IIppAttributeCollectionProperty collection)
            => (PrinterState)collection.Attributes;

        public static PrinterState GetPrinterState(
            this IppAttributeCollection collection)
            => (PrinterState)collection;

        public static PrinterUriSupported GetPrinterUriSupported(
            this IIppAttributeCollectionProperty collection)
            => (PrinterUriSupported)collection.Attributes;

        public static PrinterUriSupported GetPrinterUriSupported(
            this IppAttributeCollection collection)
            => (PrinterUriSupported)collection;

        public static PrinterUuid GetPrinterUuid(
            this IIppAttributeCollectionProperty collection)
            => (PrinterUuid)collection.Attributes;

        public static PrinterUuid GetPrinterUuid(
            this IppAttributeCollection collection)
            => (PrinterUuid)collection;
    }
}
