using Evritro.Printing.Ipp.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Schema;
using Evritro.Printing.Ipp.Types;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.Operation
{
    /// <summary>
    /// 
    /// </summary>
    public static class IppAttributeCollectionExtensions
    {
        /// <summary>
        /// Gets the document-format operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static DocumentFormat GetDocumentFormat(this IIppAttributeCollectionProperty collection) =>
            (DocumentFormat)collection.Attributes;

        /// <summary>
        /// Gets the document-format operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static DocumentFormat GetDocumentFormat(this IppAttributeCollection collection) =>
            (DocumentFormat)collection;

        /// <summary>
        /// Gets the document-format-accepted operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static DocumentFormatAccepted GetDocumentFormatAccepted(this IIppAttributeCollectionProperty collection) =>
            (DocumentFormatAccepted)collection.Attributes;

        /// <summary>
        /// Gets the document-format-accepted operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static DocumentFormatAccepted GetDocumentFormatAccepted(this IppAttributeCollection collection) =>
            (DocumentFormatAccepted)collection;

        /// <summary>
        /// Gets the document-uri operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static DocumentUri GetDocumentUri(this IIppAttributeCollectionProperty collection) =>
            (DocumentUri)collection.Attributes;

        /// <summary>
        /// Gets the document-uri operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static DocumentUri GetDocumentUri(this IppAttributeCollection collection) =>
            (DocumentUri)collection;

        /// <summary>
        /// Gets the ipp-attribute-fidelity operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static IppAttributeFidelity GetIppAttributeFidelity(this IIppAttributeCollectionProperty collection) =>
            (IppAttributeFidelity)collection.Attributes;

        /// <summary>
        /// Gets the ipp-attribute-fidelity operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static IppAttributeFidelity GetIppAttributeFidelity(this IppAttributeCollection collection) =>
            (IppAttributeFidelity)collection;

        /// <summary>
        /// Gets the job-id operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static JobId GetOperationJobId(this IIppAttributeCollectionProperty collection) =>
            (JobId)collection.Attributes;

        /// <summary>
        /// Gets the job-id operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static JobId GetOperationJobId(this IppAttributeCollection collection) =>
            (JobId)collection;

        /// <summary>
        /// Gets the job-name operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static JobName GetOperationJobName(this IIppAttributeCollectionProperty collection) =>
            (JobName)collection.Attributes;

        /// <summary>
        /// Gets the job-name operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static JobName GetOperationJobName(this IppAttributeCollection collection) =>
            (JobName)collection;

        /// <summary>
        /// Gets the last-document operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static LastDocument GetLastDocument(this IIppAttributeCollectionProperty collection) =>
            (LastDocument)collection.Attributes;

        /// <summary>
        /// Gets the last-document operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static LastDocument GetLastDocument(this IppAttributeCollection collection) =>
            (LastDocument)collection;

        /// <summary>
        /// Gets the printer-uri operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static PrinterUri GetPrinterUri(this IIppAttributeCollectionProperty collection) =>
            (PrinterUri)collection.Attributes;

        /// <summary>
        /// Gets the printer-uri operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static PrinterUri GetPrinterUri(this IppAttributeCollection collection) =>
            (PrinterUri)collection;

        /// <summary>
        /// Gets the requesting-user-name operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static RequestingUserName GetRequestingUserName(this IIppAttributeCollectionProperty collection) =>
            (RequestingUserName)collection.Attributes;

        /// <summary>
        /// Gets the requesting-user-name operation attribute of the collection
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static RequestingUserName GetRequestingUserName(this IppAttributeCollection collection) =>
            (RequestingUserName)collection;
    }
}
