/*
 * Request naming the job whose status is monitored; it has only the default constructor.
 */
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.Operation;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class MonitorJobStatusRequest : Request
    {
        public JobId JobId { get; set; }
    }
}
