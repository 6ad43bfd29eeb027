/*
 * Response to a validate-job request that adds nothing to the base wrapper.
 */
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class ValidateJobResponse : Response
    {
        public ValidateJobResponse(IppResponseMessage response) : base(response)
        {
        }
    }
}
