/*
 * Contract for asynchronous IPP operations: listing a customer's printers, reading printer
 * attributes, submitting a job with its attributes and document stream, and querying or cancelling
 * a job by id on a printer URI. Each method takes an optional cancellation token.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Evritro.Printing.Ipp;
using Evritro.Printing.Ipp.ActionMessages;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Message;

namespace Evritro.Mobile.ServiceProxy.Interfaces
{
    public interface IIppService
    {
        public Task<IppResponseMessage> GetPrintersAsync(string customerId, CancellationToken cancellationToken = default);

        public Task<IppAttributeCollection> GetPrinterAttributesAsync(Uri printerUri, CancellationToken cancellationToken = default);

        public Task<PrintJobResponse> PrintJobAsync(Uri printerUri, IList<IppAttribute> jobAttributes, Stream documentStream, CancellationToken cancellationToken = default);

        public Task<IppJobState> GetJobStateAsync(Uri printerUri, int jobId, CancellationToken cancellationToken = default);

        public Task CancelJobAsync(Uri printerUri, int jobId, CancellationToken cancellationToken = default);
    }
}
