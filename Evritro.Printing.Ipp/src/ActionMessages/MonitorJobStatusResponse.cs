/*
 * Status snapshot for a monitored job: its state, state reasons and a message, all set by the
 * caller rather than read from the raw response.
 */
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.JobStatus;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class MonitorJobStatusResponse : Response
    {
        public MonitorJobStatusResponse(IppResponseMessage response)
            : base(response)
        { }

        public JobState JobState { get; set; }

        public JobStateReasons JobStateReasons { get; set; }

        public string Message { get; set; }
    }
}
