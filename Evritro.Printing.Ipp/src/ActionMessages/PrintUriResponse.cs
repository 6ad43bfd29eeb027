/*
 * Print-URI response; job id, state and reasons come lazily from the raw response through
 * PrintJobResponse.
 */
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class PrintUriResponse : PrintJobResponse
    {
        public PrintUriResponse(IppResponseMessage response)
            : base(response)
        { }

    }
}
