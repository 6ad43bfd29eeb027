/*
 * Send-document response; job id, state and reasons are read lazily from the raw response through
 * PrintJobResponse.
 */
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class SendDocumentResponse : PrintJobResponse
    {
        public SendDocumentResponse(IppResponseMessage response)
            : base(response)
        { }
    }
}
