/*
 * Request message for cancelling one print job by its JobId; it can start empty or be initialized
 * from another Request through the base constructor.
 */
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.Operation;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class CancelJobRequest : Request
    {
        public CancelJobRequest()
        {}

        public CancelJobRequest(Request other)
            : base(other)
        {}

        /// <summary>
        /// The job to be cancelled
        /// </summary>
        public JobId JobId { get; set; }
    }
}
