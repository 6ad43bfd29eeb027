/*
 * Request message asking for one job's attributes, with the job identified by JobId; it can start
 * empty or from another Request through the base constructor.
 */
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.Operation;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class GetJobAttributesRequest : Request
    {
        public GetJobAttributesRequest()
        {}

        public GetJobAttributesRequest(Request other)
            : base(other)
        {}

        /// <summary>
        /// Id of job to query
        /// </summary>
        public JobId JobId { get; set; }
    }
}
