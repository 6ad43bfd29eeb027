/*
 * Send-document request that adds a document to the job named by JobId. Its DocumentStream
 * callback receives this request and asynchronously supplies the data. LastDocument defaults to
 * the value converted from true, and fidelity defaults to the value converted from false.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.Operation;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class SendDocumentRequest : Request
    {
        public SendDocumentRequest()
        {}

        public SendDocumentRequest(Request other)
            : base(other)
        {}

        public IppAttributeFidelity AttributeFidelity { get; set; } = (IppAttributeFidelity)false;

        public LastDocument LastDocument { get; set; } = (LastDocument)true;

        public Func<SendDocumentRequest, Task<Stream>> DocumentStream { get; set; }

        public JobId JobId { get; set; }
    }
}
