using System;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models
{
    /// <summary>
    /// Represents a request to release a single job.
    /// </summary>
    public class JobReleaseEntry
    {
        /// <summary>
        /// Unique job identifier.
        /// </summary>
        public Guid Identifier { get; set; }

        /// <summary>
        /// Describes the type of status of the job in relation to a release, (not released, pending, success, etc).
        /// </summary>
        public JobReleaseStatus ReleaseStatus { get; set; }

        /// <summary>
        /// Contains a message associated with the job if there is a success or error.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        ///  IPP Attributes
        /// </summary>
        public string IppAttributes { get; set; }

        /// <summary>
        /// URL from which the job document may be downloaded.
        /// Uri is available only when device requests job information by providing a valid device na token.
        /// </summary>
        public string DocumentUri { get; set; }
    }

    /// <summary>
    /// NotReleased is zero, so an entry whose status was never set reads as not released.
    /// </summary>
    public enum JobReleaseStatus
    {
        NotReleased,
        Pending,
        Success,
        Error
    }
}
