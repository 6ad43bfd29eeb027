/*
 * Response to a printer-attributes query, holding only the raw IPP response message.
 */
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class GetPrinterAttributesResponse : Response
    {
        public GetPrinterAttributesResponse(IppResponseMessage response)
            : base(response)
        { }
    }
}
