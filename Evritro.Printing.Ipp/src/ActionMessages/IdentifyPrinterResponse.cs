/*
 * Identify-printer response; the parameterless constructor passes null as the raw response, so the
 * caller-set Success flag, false by default, is then its only result.
 */
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class IdentifyPrinterResponse : Response
    {
        public IdentifyPrinterResponse(IppResponseMessage response)
            : base(response)
        { }

        public IdentifyPrinterResponse()
            : base(null)
        {}

        public bool Success { get; set; } = false;
    }
}
