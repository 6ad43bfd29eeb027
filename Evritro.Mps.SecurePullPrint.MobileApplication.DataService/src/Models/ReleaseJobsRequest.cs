/*
 * A release-all request names only the target device; the selective request inherits that field
 * and adds job identifiers held as strings.
 */
namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models
{
    public class ReleaseAllJobsRequest
    {
        public string ReleasePrintDevice { get; set; }
    }

    public class ReleaseJobsRequest : ReleaseAllJobsRequest
    {
        public ReleaseJobRequest[] Jobs { get; set; }
    }

    public class ReleaseJobRequest
    {
        public string Identifier { get; set; }

    }
}
