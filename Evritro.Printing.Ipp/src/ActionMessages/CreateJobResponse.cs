/*
 * Create-job response; its job id, state and reasons are read lazily from the raw response through
 * PrintJobResponse.
 */
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class CreateJobResponse : PrintJobResponse
    {
        public CreateJobResponse(IppResponseMessage response)
            : base(response)
        { }
    }
}
