using System;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models
{
    /// <summary>
	/// Represents the status of a Job Release.
	/// </summary>
	public class SecureJobReleaseStatus
	{
        /// <summary>
        /// The job id associated with the job being updated.
        /// </summary>
        public Guid Id { get; set; }

		/// <summary>
		/// The state of the release job. (In progress, error, success).
		/// </summary>
		public SecureJobReleaseStatusEnum Status { get; set; }

		/// <summary>
		/// Details relating to the progress of the job.
		/// </summary>
		public SecureJobReleaseProgress Progress { get; set; }

		/// <summary>
		/// Contains friendly messages that can be displayed.
		/// </summary>
		public SecureJobReleaseMessage ErrorMessage { get; set; }

		/// <summary>
		/// Job ids which have been successfully released.
		/// </summary>
		public Guid[] ReleasedJobs { get; set; }
	}

    /// <summary>
	/// State of a job release.
	/// </summary>
	public enum SecureJobReleaseStatusEnum
	{
		/// <summary>
		/// Releasing
		/// </summary>
		Releasing,
		/// <summary>
		/// Released
		/// </summary>
		Released,
		/// <summary>
		/// ErrorReleasing
		/// </summary>
		Error,
	}


	/// <summary>
	/// Released counts up toward Total; Released equal to Total means every job in the release has
	/// completed.
	/// </summary>
	public class SecureJobReleaseProgress
	{
		/// <summary>
		/// The total jobs being released.
		/// </summary>
		public int Total { get; set; }

		/// <summary>
		/// The number of jobs released so far.
		/// </summary>
		public int Released { get; set; }
	}
}
