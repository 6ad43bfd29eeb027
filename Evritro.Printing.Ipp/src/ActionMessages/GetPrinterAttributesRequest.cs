/*
 * Request asking for printer attributes; it adds no fields, so everything it carries comes from
 * the base Request.
 */
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class GetPrinterAttributesRequest : Request
    {
        public GetPrinterAttributesRequest()
        {}

        public GetPrinterAttributesRequest(Request other)
            : base(other)
        {}
    }
}
