/*
 * Response to a job-attributes query, holding only the raw IPP response message.
 */
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class GetJobAttributesResponse : Response
    {
        public GetJobAttributesResponse(IppResponseMessage response)
            : base(response)
        { }
    }
}
