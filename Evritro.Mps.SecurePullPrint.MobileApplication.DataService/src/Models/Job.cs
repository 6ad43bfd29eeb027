using System;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models
{
    /// <summary>
    /// SubmittedTime, Copies, Duplex and NUp are nullable, so the client must handle values that
    /// were never supplied.
    /// </summary>
    public class Job
    {
        /// <summary>
        /// Job identifier.
        /// </summary>
        public Guid Identifier { get; set; }

        /// <summary>
        /// Document name.
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// Submitted time.
        /// </summary>
        public DateTime? SubmittedTime { get; set; }

        /// <summary>
        /// Total page count.
        /// </summary>
        public int TotalPages { get; set; }

        /// <summary>
        /// Job delegate display name.
        /// </summary>
        public string DelegateOwnerDisplayName { get; set; }

        /// <summary>
        /// IPP attributes.
        /// </summary>
        public string IppAttributes { get; set; }
        /// <summary>
        /// Billing Account Identifier
        /// </summary>
        public Guid AccountId { get; set; }
        /// <summary>
        /// Billing Account Name
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// only for cost estimation purpose
        /// </summary>
        public decimal Cost { get; set; }


        /// <summary>
        /// Num copy
        /// </summary>
        public int? Copies { get; set; }

        /// <summary>
        /// Paper Size
        /// </summary>
        public string PaperSize { get; set; }

        /// <summary>
        /// Duplex
        /// </summary>
        public bool? Duplex { get; set; }

        /// <summary>
        /// Whether or not this job is a MONO job type.
        /// </summary>
        public bool Mono { get; set; }

        /// <summary>
        /// The type of this job
        /// </summary>
        public JobType Type { get; set; }

        /// <summary>
        /// Number of Pages on each sheet
        /// </summary>
        public int? NUp { get; set; }
    }

    /// <summary>
    /// The trailing comma lets members be appended; append rather than insert to keep numeric
    /// values stable.
    /// </summary>
    public enum JobType
    {
        PrintJob,
        MSUPJob,
        ConvertJob,
    }
}
