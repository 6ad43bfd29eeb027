/*
 * Wraps one release outcome; besides in-progress and success, it tells apart generic,
 * cannot-release and timeout errors.
 */
namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models
{
    public class JobReleasedStatusUpdate
    {
        public JobReleasedStatus JobReleasedStatus { get; set; }
    }

    public enum JobReleasedStatus
    {
        InProgress,
        Success,
        Error,
        CannotReleaseError,
        TimeoutError
    }
}
