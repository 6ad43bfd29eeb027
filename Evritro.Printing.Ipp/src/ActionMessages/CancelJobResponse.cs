/*
 * Response for a cancel request, holding only the raw IPP response message.
 */
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class CancelJobResponse : Response
    {
        public CancelJobResponse(IppResponseMessage response)
            : base(response)
        { }
    }
}
