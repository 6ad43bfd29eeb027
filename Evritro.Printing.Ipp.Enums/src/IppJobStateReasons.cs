using System;

namespace Evritro.Printing.Ipp
{
	/// <summary>
	/// Job reasons for Job State
	/// </summary>
	[Flags]
	public enum IppJobStateReasons
	{

		/// <summary>
		/// Job states are set but no specific reason available.	
		/// </summary>
		[Name("none")]
		None = 0x00000000,

		/// <summary>
		/// Key-Operator has aborted this job for an unspecified reason.	
		/// </summary>
		[Name("aborted-by-system")]
		AbortedBySystem = 0x00000001,

		/// <summary>
		/// Document data compression error, such as an unsupported compression technique, was detected while processing the job.	
		/// </summary>
		[Name("compression-error")]
		CompressionError = 0x00000002,

		/// <summary>
		/// Document access error, such as an error when processing the Request URI or a referenced resource, was detected while processing the job.	
		/// </summary>
		[Name("document-access-error")]
		DocumentAccessError = 0x00000004,

		/// <summary>
		/// Document format error, such as an unsupported page-description or printer-language error in the document data, was detected while processing the job.	
		/// </summary>
		[Name("document-format-error")]
		DocumentFormatError = 0x00000008,

		/// <summary>
		///  Document requires a password or passphrase to access the Document content.
		/// </summary>
		[Name("document-password-error")]
		DocumentPasswordError = 0x00000010,

		/// <summary>
		/// Document does not allow this user to print or access the Document.	
		/// </summary>
		[Name("document-permission-error")]
		DocumentPermissionError = 0x00000020,

		/// <summary>
		/// Document content violated jobs security policy.	
		/// </summary>
		[Name("document-security-error")]
		DocumentSecurityError = 0x00000040,

		/// <summary>
		/// One or more document(s) are not processable; for example, due to a format that is not recognized.	
		/// </summary>
		[Name("document-unprintable-error")]
		DocumentUnprintableError = 0x00000080,

		/// <summary>
		/// Job fails go "pending", with at least one of the following values in its 'job-state-reasons' attribute: 'document-access-error', 'document-unsupported-error',
		/// 'job-password-error', 'job-password-required', 'job-security-error', 'warnings-detected'.It is tempting to consider placing the Printer in the 'stopped' state
		/// until the errors are corrected and the job can be processed.however, more than one Job can be forced to "pending" until the cause of the error is corrected.
		/// Such a variety of reasons can cause the Job to be in the 'pending' state that it is not appropriate to tie this unpredictable situation to the availability of
		/// the Printer for normal Job processing.
		/// </summary>
		[Name("errors-detected")]
		ErrorsDetected = 0x00000100,

		/// <summary>
		/// Job has been canceled by a local cancel mechanism at the device.	
		/// </summary>
		[Name("job-canceled-at-device")]
		JobCanceledAtDevice = 0x00000200,

		/// <summary>
		/// Job has been canceled by the End User.	
		/// </summary>
		[Name("job-canceled-by-user")]
		JobCanceledByUser = 0x00000400,

		/// <summary>
		/// Job completed successfully.	
		/// </summary>
		[Name("job-completed-successfully")]
		JobCompletedSuccessfully = 0x00000800,

		/// <summary>
		/// Job completed with errors, e.g., one or more documents could not be processed.	
		/// </summary>
		[Name("job-completed-with-errors")]
		JobCompletedWithErrors = 0x00001000,

		/// <summary>
		/// Job completed with warnings, e.g., one or more documents may not print or display exactly as requested, or
		/// Printer substituted one or more values or attributes or ignored one of more attributes or values supplied by the client,
		/// or a font was missing and a substitute was used.	
		/// </summary>
		[Name("job-completed-with-warnings")]
		JobCompletedWithWarnings = 0x00002000,

		/// <summary>
		/// Job is incomplete because the document data cannot be accessed,
		/// as described in section 4.3.1 of [RFC3380], for example when the client specifies a URI that is inaccessible.
		/// </summary>
		[Name("job-data-insufficient")]
		JobDataInsufficient = 0x00004000,

		/// <summary>
		/// Printer needs to add this reason, if the following conditions are all true: (1) The
		/// Job is otherwise ready to print, and (2) The Job's "output-device-assigned" is equal to \"none\",
		/// and (3) The Printer supports indirect jobs, and (4) The Printer finds it to be impractical for this Job to be a candidate
		/// for assignment to an output device because of the shortage of time, or capability, for the Printer to send the Job to the
		/// output device (e.g. the output device is too slow).	
		/// </summary>
		[Name("job-fetchable")]
		JobFetchable = 0x00008000,

		/// <summary>
		/// Printer needs to add this reason, if the following conditions are all true:
		/// (1) The Job's "job-hold-until" value is equal to some named value other than \"no-hold\" (even if the
		///     Job is also an indefinite hold (see section 2.3 \'Hold Job Semantics\'), and
		/// (2) The current time is earlier than the specified time,
		/// (3) Any Job that has this reason must also have 'job-state-message' and 'job-state-reasons' values of 'pending'.
		/// Since this is a transient state, such a job can be excluded from output that is listing the reasons that
		/// pending jobs are not being processed or querying for changes to pending jobs.
		/// Then when the job is ready to process after the 'job-hold-until' time arrives, the 'job-hold-until-specified'
		/// value is removed from the 'job-state-reasons' attribute and the transient 'pending' reason is replaced by the
		/// appropriate value, such as the 'job-printing' reason.	
		/// </summary>
		[Name("job-hold-until-specified")]
		JobHoldUntilSpecified = 0x00010000,

		/// <summary>
		/// Printer has accepted the job but is not yet processing it.	
		/// </summary>
		[Name("job-incoming")]
		JobIncoming = 0x00020000,

		/// <summary>
		/// The job is not processed until the password is specified.	
		/// </summary>
		[Name("job-password-wait")]
		JobPasswordWait = 0x00040000,

		/// <summary>
		/// The Printer is printing the Job stream.
		/// </summary>
		[Name("job-printing")]
		JobPrinting = 0x00080000,

		/// <summary>
		/// Job is awaiting scheduling for processing
		/// </summary>
		[Name("job-queued")]
		JobQueued = 0x00100000,

		/// <summary>
		/// Printer is spooling the Job stream.
		/// </summary>
		[Name("job-spooling")]
		JobSpooling = 0x00200000,

		/// <summary>
		/// Printer has processed the job but has exercised an option that causes the job to be stopped
		/// (see section 4.3.7.1 'Additional Job Description Attributes' in [RFC2911]).	
		/// </summary>
		[Name("job-stopped")]
		JobStopped = 0x00400000,

		/// <summary>
		/// Printer is transforming the document(s) data in the Job into a representation onto which it knows how to print.	
		/// </summary>
		[Name("job-transforming")]
		JobTransforming = 0x00800000,

		/// <summary>
		/// The Job state is pending and the Printer is 'Stopped'.	
		/// </summary>
		[Name("printer-stopped")]
		PrinterStopped = 0x01000000,

		/// <summary>
		/// The Job state is pending and the Printer is 'Stopped Partly'.	
		/// </summary>
		[Name("printer-stopped-partly")]
		PrinterStoppedPartly = 0x02000000,

		/// <summary>
		/// The Job state is pending and is stopping preprocessing or being processed, but is continuing until it comes
		/// to a convenient stopping point which is usually the end of the file being processed.	
		/// </summary>
		[Name("processing-to-stop-point")]
		ProcessingToStopPoint = 0x04000000,

		/// <summary>
		/// The device is processing this job.	
		/// </summary>
		[Name("queued-in-device")]
		QueuedInDevice = 0x08000000,

		/// <summary>
		/// One or more documents are not processed; for example, due to a document format error, but the Printer continues to process the jobss;	
		/// </summary>
		[Name("warnings-detected")]
		WarningsDetected = 0x10000000
	}
}
