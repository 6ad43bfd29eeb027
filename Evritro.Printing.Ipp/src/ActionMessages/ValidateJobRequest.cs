/*
 * Request to validate a job; its attribute fidelity defaults to false and is never taken from a
 * copied request.
 */
using Evritro.Printing.Ipp.Standard.Operation;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class ValidateJobRequest : Request
    {
        public ValidateJobRequest()
        {
        }

        public ValidateJobRequest(Request other) : base(other)
        {
        }

        public IppAttributeFidelity AttributeFidelity { get; set; } = (IppAttributeFidelity) false;
    }
}
