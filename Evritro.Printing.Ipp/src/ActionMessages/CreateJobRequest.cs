/*
 * Request message that creates a job and carries no document stream; attribute fidelity starts as
 * the value converted from false unless set.
 */
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.Operation;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class CreateJobRequest : Request
    {
        public CreateJobRequest()
        {}

        public CreateJobRequest(Request other)
            : base(other)
        {}

        public IppAttributeFidelity AttributeFidelity { get; set; } = (IppAttributeFidelity)false;
    }
}
