/*
 * Response for job-creating operations whose JobId, JobState and JobStateReasons are each
 * converted from RawResponse.Attributes on first access and then cached in a field. A conversion
 * that yields null is not cached, so it is redone on every read.
 */
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.JobStatus;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class PrintJobResponse : Response
    {
        private JobId _jobId;
        private JobState _jobSate;
        private JobStateReasons _jobStateReasons;

        public PrintJobResponse(IppResponseMessage response)
            : base(response)
        { }

        public JobId JobId => _jobId ?? (_jobId = RawResponse.Attributes);

        public JobState JobState => _jobSate ?? (_jobSate = RawResponse.Attributes);

        public JobStateReasons JobStateReasons => _jobStateReasons ?? (_jobStateReasons = RawResponse.Attributes);
    }
}
