using System;
using System.Collections.Generic;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models
{
    /// <summary>
    /// Represents a request to release a collection of jobs.
    /// </summary>
    public class JobRelease
    {
        /// <summary>
        /// Unique identifier for this release request.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The collection of jobs to release.
        /// </summary>
        public IList<JobReleaseEntry> Jobs { get; set; }

        /// <summary>
        /// More dynamic status of the release progress, (completed, error, releasing).
        /// </summary>
        public SecureJobReleaseStatusEnum Status { get; set; }

        /// <summary>
        /// Describes the progress of this release.
        /// </summary>
        public SecureJobReleaseProgress Progress { get; set; }

        /// <summary>
        /// Describes the error associated with this release.
        /// </summary>
        public SecureJobReleaseMessage ErrorMessage { get; set; }

        /// <summary>
        /// Contains the id's of jobs that have completed the release operation.
        /// </summary>
        public Guid[] ReleasedJobs { get; set; }
    }
}
