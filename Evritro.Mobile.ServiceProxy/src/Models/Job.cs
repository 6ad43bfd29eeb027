using System;

namespace Evritro.Mobile.ServiceProxy.Models
{
    /// <summary>
    /// A print job with its cost and the account it is charged to.
    /// </summary>
    public class Job
    {
        public Guid Identifier { get; set; }

        /// <summary>
        /// Gets or sets the name of the document.
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// Gets or sets the date and time this job was created or zero if unknown.
        /// </summary>
        /// <remarks>
        /// The date and time is stored in the TimeZone of the print Queue.
        /// </remarks>
        public DateTime? SubmittedTime { get; set; }

        /// <summary>
        /// Gets or sets the number of pages in the job or 0 if unknown.
        /// </summary>
        public int TotalPages { get; set; }

        /// <summary>
        /// If the job was released by Delegation Owner then the name of the delegation owner.  Null if not Delegation Owner released.
        /// </summary>
        public string DelegateOwnerDisplayName { get; set; }

        /// <summary>
        /// Gets the raw JSON representation of the IPP attributes captured on job submission. This value is copied from the association variable.
        /// </summary>
        public string IppAttributes { get; set; }

        /// <summary>
        /// Gets or sets the ID of the account this job was processed on
        /// </summary>
        public Guid AccountId { get; set; }

        /// <summary>
        /// The name of the account this job was processed on
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// Gets or sets the total cost the job will incur.
        /// </summary>
        public decimal Cost { get; set; }

        /// <summary>
        /// Gets or sets the number of copies in the print job or null if unknown.
        /// </summary>
        public int? Copies { get; set; }

        /// <summary>
        /// The paper size the job will use. Will be null for unknown paper sizes.
        /// </summary>
        public string PaperSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether duplex printing is turned on
        /// <para/>
        /// true if duplex printing is on; otherwise null if not specified.
        /// </summary>
        public bool? Duplex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the job will print in black and white
        /// <para/>
        /// true then outputs in black and white
        /// </summary>
        public bool Mono { get; set; }

        /// <summary>
        /// the number of logical document pages printed on a physical sheet of media on one side
        /// </summary>
        public int? NUp { get; set; }

        /// <summary>
        /// Raw job state value, kept as a number.
        /// </summary>
        public int JobState { get; set; }

        public bool Cancelled { get; set; }

        /// <summary>
        /// Balance and limit of the charged account, null when not supplied.
        /// </summary>
        public decimal? EffectiveBalance { get; set; }

        public decimal? SoftLimit { get; set; }
    }

    /// <summary>
    /// Cost of a job and the account that pays for it.
    /// </summary>
    public class JobCost
    {
        public Guid? AccountId { get; set; }
        public decimal Cost { get; set; }
        public decimal? EffectiveBalance { get; set; }
    }
}
