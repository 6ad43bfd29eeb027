/*
 * Adds typed getters for printer description attributes to both IppAttributeCollection and
 * IIppAttributeCollectionProperty. Each pair does the same work. The collection overload casts the
 * collection to the wrapper type, and the interface overload casts the interface's Attributes
 * property, so both end in the wrapper's own conversion operator. Lookup, add-if-missing and null
 * behaviour come from each wrapper's conversion, not from these methods, so two getters here can
 * differ on an absent attribute.
 */
using Evritro.Printing.Ipp.Attribute;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public static class IppAttributeCollectionExtensions
    {
        /// <summary>
        /// The interface overloads need the declared type of Attributes to convert to each target
        /// type, and the compiler resolves that cast from the declared type, not from the runtime
        /// object.
        /// </summary>
        public static CopiesSupported GetCopiesSupported(this IIppAttributeCollectionProperty collection)
            => (CopiesSupported)collection.Attributes;

        /// <summary>
        /// The collection overloads call the target type's conversion from IppAttributeCollection
        /// directly.
        /// </summary>
        public static CopiesSupported GetCopiesSupported(this IppAttributeCollection collection)
            => (CopiesSupported)collection;

        /// <summary>
        /// When FindAttribute yields null, this returns null rather than throwing, so callers must
        /// check the result before use.
        /// </summary>
        public static DocumentCreationAttributesSupported GetDocumentCreationAttributesSupported(this IIppAttributeCollectionProperty collection)
            => (DocumentCreationAttributesSupported)collection.Attributes;

        /// <summary>
        /// Each call creates a new wrapper over the attribute the lookup returned, so setting
        /// Supported on it writes through TrySet to that attribute.
        /// </summary>
        public static DocumentCreationAttributesSupported GetDocumentCreationAttributesSupported(this IppAttributeCollection collection)
            => (DocumentCreationAttributesSupported)collection;

        /// <summary>
        /// DocumentFormatSupported resolves with FindAttributeOrAdd and sets the PrinterGroup tag.
        /// Unlike the document creation getter, this one either returns a wrapper or throws, and it
        /// never returns null.
        /// </summary>
        public static DocumentFormatSupported GetDocumentFormatSupported(this IIppAttributeCollectionProperty collection)
            => (DocumentFormatSupported)collection.Attributes;

        /// <summary>
        /// Two calls give two separate wrapper objects over whatever attribute each lookup returns.
        /// </summary>
        public static DocumentFormatSupported GetDocumentFormatSupported(this IppAttributeCollection collection)
            => (DocumentFormatSupported)collection;

        /// <summary>
        /// The returned FinishingsSupported lists each finishing once, because its reader removes
        /// duplicate values.
        /// </summary>
        public static FinishingsSupported GetFinishingsSupported(this IIppAttributeCollectionProperty collection)
            => (FinishingsSupported)collection.Attributes;

        /// <summary>
        /// The resulting wrapper's IppFinishings[] conversion throws on null, so the result can go
        /// straight into array code only when it is not null.
        /// </summary>
        public static FinishingsSupported GetFinishingsSupported(this IppAttributeCollection collection)
            => (FinishingsSupported)collection;

        /// <summary>
        /// IdentifyActionSupported also uses FindAttributeOrAdd with the PrinterGroup tag, so a
        /// result from this getter is never null.
        /// </summary>
        public static IdentifyActionSupported GetIdentifyActionSupported(this IIppAttributeCollectionProperty collection)
            => (IdentifyActionSupported)collection.Attributes;

        public static IdentifyActionSupported GetIdentifyActionSupported(this IppAttributeCollection collection)
            => (IdentifyActionSupported)collection;

        /// <summary>
        /// Like the document creation getter, this one uses FindAttribute and returns null whenever
        /// that lookup does.
        /// </summary>
        public static JobCreationAttributesSupported GetJobCreationAttributesSupported(this IIppAttributeCollectionProperty collection)
            => (JobCreationAttributesSupported)collection.Attributes;

        public static JobCreationAttributesSupported GetJobCreationAttributesSupported(this IppAttributeCollection collection)
            => (JobCreationAttributesSupported)collection;

        /// <summary>
        /// The remaining getters follow the same pattern. What each returns for an absent attribute
        /// is set by its target type's conversion operator.
        /// </summary>
        public static MultipleDocumentHandlingSupported GetMultipleDocumentHandlingSupported(this IIppAttributeCollectionProperty collection)
            => (MultipleDocumentHandlingSupported)collection.Attributes;

        public static MultipleDocumentHandlingSupported GetMultipleDocumentHandlingSupported(this IppAttributeCollection collection)
            => (MultipleDocumentHandlingSupported)collection;

        public static OperationsSupported GetOperationsSupported(this IIppAttributeCollectionProperty collection)
            => (OperationsSupported)collection.Attributes;

        public static OperationsSupported GetOperationsSupported(this IppAttributeCollection collection)
            => (OperationsSupported)collection;

        public static OrientationRequestedSupported GetOrientationRequestedSupported(this IIppAttributeCollectionProperty collection)
            => (OrientationRequestedSupported)collection.Attributes;

        public static OrientationRequestedSupported GetOrientationRequestedSupported(this IppAttributeCollection collection)
            => (OrientationRequestedSupported)collection;

        public static PdfVersionsSupported GetPdfVersionsSupported(this IIppAttributeCollectionProperty collection)
            => (PdfVersionsSupported)collection.Attributes;

        public static PdfVersionsSupported GetPdfVersionsSupported(this IppAttributeCollection collection)
            => (PdfVersionsSupported)collection;

        public static PrintColorModeDefault GetPrintColorModeDefault(this IIppAttributeCollectionProperty collection)
            => (PrintColorModeDefault)collection.Attributes;

        public static PrintColorModeDefault GetPrintColorModeDefault(this IppAttributeCollection collection)
            => (PrintColorModeDefault)collection;

        public static PrintColorModeSupported GetPrintColorModeSupported(this IIppAttributeCollectionProperty collection)
            => (PrintColorModeSupported)collection.Attributes;

        public static PrintColorModeSupported GetPrintColorModeSupported(this IppAttributeCollection collection)
            => (PrintColorModeSupported)collection;

        public static PrinterDnsSdName GetPrinterDnsSdName(this IIppAttributeCollectionProperty collection)
            => (PrinterDnsSdName)collection.Attributes;

        public static PrinterDnsSdName GetPrinterDnsSdName(this IppAttributeCollection collection)
            => (PrinterDnsSdName)collection;

        public static PrinterIcons GetPrinterIcons(this IIppAttributeCollectionProperty collection)
            => (PrinterIcons)collection.Attributes;

        public static PrinterIcons GetPrinterIcons(this IppAttributeCollection collection)
            => (PrinterIcons)collection;

        public static PrinterId GetPrinterId(this IIppAttributeCollectionProperty collection)
            => (PrinterId)collection.Attributes;

        public static PrinterId GetPrinterId(this IppAttributeCollection collection)
            => (PrinterId)collection;

        public static PrinterLocation GetPrinterLocation(this IIppAttributeCollectionProperty collection)
            => (PrinterLocation)collection.Attributes;

        public static PrinterLocation GetPrinterLocation(this IppAttributeCollection collection)
            => (PrinterLocation)collection;

        public static PrinterMakeAndModel GetPrinterMakeAndModel(this IIppAttributeCollectionProperty collection)
            => (PrinterMakeAndModel)collection.Attributes;

        public static PrinterMakeAndModel GetPrinterMakeAndModel(this IppAttributeCollection collection)
            => (PrinterMakeAndModel)collection;

        public static PrinterMoreInfo GetPrinterMoreInfo(this IIppAttributeCollectionProperty collection)
            => (PrinterMoreInfo)collection.Attributes;

        public static PrinterMoreInfo GetPrinterMoreInfo(this IppAttributeCollection collection)
            => (PrinterMoreInfo)collection;

        public static PrinterName GetPrinterName(this IIppAttributeCollectionProperty collection)
            => (PrinterName)collection.Attributes;

        public static PrinterName GetPrinterName(this IppAttributeCollection collection)
            => (PrinterName)collection;

        public static PrinterSupplyInfoUri GetPrinterSupplyInfoUri(this IIppAttributeCollectionProperty collection)
            => (PrinterSupplyInfoUri)collection.Attributes;

        public static PrinterSupplyInfoUri GetPrinterSupplyInfoUri(this IppAttributeCollection collection)
            => (PrinterSupplyInfoUri)collection;

        public static PrintJobDisposition GetPrintJobDisposition(this IIppAttributeCollectionProperty collection)
            => (PrintJobDisposition)collection.Attributes;

        public static PrintJobDisposition GetPrintJobDisposition(this IppAttributeCollection collection)
            => (PrintJobDisposition)collection;

        public static PrintJobDocumentDisposition GetPrintJobDocumentDisposition(this IIppAttributeCollectionProperty collection)
            => (PrintJobDocumentDisposition)collection.Attributes;

        public static PrintJobDocumentDisposition GetPrintJobDocumentDisposition(this IppAttributeCollection collection)
            => (PrintJobDocumentDisposition)collection;

        public static SidesSupported GetSidesSupported(this IIppAttributeCollectionProperty collection)
            => (SidesSupported)collection.Attributes;

        public static SidesSupported GetSidesSupported(this IppAttributeCollection collection)
            => (SidesSupported)collection;

        public static UriAuthenticationSupported GetUriAuthenticationSupported(this IIppAttributeCollectionProperty collection)
            => (UriAuthenticationSupported)collection.Attributes;

        public static UriAuthenticationSupported GetUriAuthenticationSupported(this IppAttributeCollection collection)
            => (UriAuthenticationSupported)collection;

        public static UriSecuritySupported GetUriSecuritySupported(this IIppAttributeCollectionProperty collection)
            => (UriSecuritySupported)collection.Attributes;

        public static UriSecuritySupported GetUriSecuritySupported(this IppAttributeCollection collection)
            => (UriSecuritySupported)collection;

        public static VersionsSupported GetVersionsSupported(this IIppAttributeCollectionProperty collection)
            => (VersionsSupported)collection.Attributes;

        /// <summary>
        /// Keep both overloads for every wrapper, so code holding either receiver type reaches the
        /// same conversion.
        /// </summary>
        public static VersionsSupported GetVersionsSupported(this IppAttributeCollection collection)
            => (VersionsSupported)collection;
    }
}
