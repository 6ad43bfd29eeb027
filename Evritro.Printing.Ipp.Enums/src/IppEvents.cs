using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// IPP notify events
    /// </summary>
    [Flags]
    public enum IppEvents
    {
        #region Document Events

        /// <summary>
        /// Notify by the Printer that it has finished producing data into the document's output object.
        /// </summary>
        [Name("document-completed")]
        DocumentCompleted = 0x00000001,

        /// <summary>
        /// Notify by the Printer that a document-level attribute or Printer-Resource has been added,
        /// changed or deleted by some means other than a Create-Job or Send-Document operation.
        /// </summary>
        [Name("document-config-changed")]
        DocumentConfigChanged = 0x00000002,

        /// <summary>
        /// Notify by the Printer that a document has been created within a job.
        /// </summary>
        [Name("document-created")]
        DocumentCreated = 0x00000004,

        /// <summary>
        /// Notify by the Printer that the document-file has been created and can be retrieved.
        /// </summary>
        [Name("document-fetchable")]
        DocumentFetchable = 0x00000008,


        /// <summary>
        /// Notify by the Printer that the document has changed state.
        /// </summary>
        [Name("document-state-changed")]
        DocumentStateChanged = 0x00000010,

        /// <summary>
        /// Notify by the Printer that the document has stopped.
        /// </summary>
        [Name("document-stopped")]
        DocumentStopped = 0x00000020,
        #endregion

        #region Job Events

        /// <summary>
        /// Notify by the Printer that it has finished producing data into all its document objects.
        /// </summary>
        [Name("job-completed")]
        JobCompleted = 0x00000040,

        /// <summary>
        /// Notify by the Printer that a job-level attribute or Printer-Resource has been added,
        /// changed or deleted by some means other than a Create-Job, Print-Job or Send-Document operation.
        /// </summary>
        [Name("job-config-changed")]
        JobConfigChanged = 0x00000080,

        /// <summary>
        /// Notify by the Printer that a job been created.
        /// </summary>
        [Name("job-created")]
        JobCreated = 0x00000100,

        /// <summary>
        /// Notify by the Printer that the job has changed state and its job-attributes and document-contents can now be fetched.
        /// </summary>
        [Name("job-fetchable")]
        JobFetchable = 0x00000200,

        /// <summary>
        /// Notify by the Printer that the job is beginning to output data.
        /// </summary>
        [Name("job-progress")]
        JobProgress = 0x00000400,

        /// <summary>
        /// Notify by the Printer that the job has changed state.
        /// </summary>
        [Name("job-state-changed")]
        JobStateChanged = 0x00000800,

        /// <summary>
        /// Notify by the Printer that a job has ceased processing.
        /// </summary>
        [Name("job-stopped")]
        JobStopped = 0x00001000,
        #endregion

        #region Printer Events

        /// <summary>
        /// Notify by the Printer that a printer-level attribute or Printer-Resource has been added,
        /// changed or deleted by some means other than a Create-Job, Print-Job or Send-Document operation.
        /// </summary>
        [Name("printer-config-changed")]
        PrinterConfigChanged = 0x00002000,

        /// <summary>
        /// Notify by the Printer that the Printer's 'printer-finishings' attribute has been added or changed
        /// by some means other than a Create-Job, Print-Job or Send-Document operation.
        /// </summary>
        [Name("printer-finishings-changed")]
        PrinterFinishingsChanged = 0x00004000,

        /// <summary>
        /// Notify by the Printer that the Printer's 'media' attribute or 'media-col' member attribute
        /// has been added or changed by some means other than a Create-Job, Print-Job or Send-Document operation.
        /// </summary>
        [Name("printer-media-changed")]
        PrinterMediaChanged = 0x00008000,

        /// <summary>
        /// Notify by the Printer that the Printer's 'job-print-order' attribute has been changed at the request of a client.
        /// </summary>
        [Name("printer-queue-order-changed")]
        PrinterQueueOrderChanged = 0x00010000,


        /// <summary>
        /// Notify by the Printer that the Printer has restarted.
        /// </summary>
        [Name("printer-restarted")]
        PrinterRestarted = 0x00020000,

        /// <summary>
        /// Notify by the Printer that the Printer is going to shutdown.
        /// </summary>
        [Name("printer-shutdown")]
        PrinterShutdown = 0x00040000,

        /// <summary>
        /// Notify by the Printer when the Printer changes state.
        /// </summary>
        [Name("printer-state-changed")]
        PrinterStateChanged = 0x00080000,

        /// <summary>
        /// Notify by the Printer that the Printer has stopped.
        /// </summary>
        [Name("printer-stopped")]
        PrinterStopped = 0x00100000,

        #endregion

        #region Resource Events

        /// <summary>
        /// Notify when a Printer-Resource has been canceled.
        /// </summary>
        [Name("resource-canceled")]
        ResourceCanceled = 0x00200000,

        /// <summary>
        /// Notify on when a Printer-Resource's configuration has changed,
        /// this includes values such as the 'resource-description'.
        /// </summary>
        [Name("resource-config-changed")]
        ResourceConfigChanged = 0x00400000,

        /// <summary>
        /// Notify when a Printer-Resource has been created.
        /// </summary>
        [Name("resource-created")]
        ResourceCreated = 0x00800000,

        /// <summary>
        /// Notify when a Printer-Resource has been installed.
        /// </summary>
        [Name("resource-installed")]
        ResourceInstalled = 0x01000000,

        /// <summary>
        /// Notify when a Printer-Resource's 'resource-state' value changes.
        /// </summary>
        [Name("resource-state-changed")]
        ResourceStateChanged = 0x02000000,
        #endregion

        #region System Events

        /// <summary>
        /// Notify when a Printer has been created.
        /// </summary>
        [Name("printer-created")]
        PrinterCreated = 0x04000000,

        /// <summary>
        /// Notify when a Printer has been deleted.
        /// </summary>
        [Name("printer-deleted")]
        PrinterDeleted = 0x08000000,

        /// <summary>
        /// Notify by the System when the configuration of the System has changed,
        /// for example when Printers are created or deleted.
        /// </summary>
        [Name("system-config-changed")]
        SystemConfigChanged = 0x10000000,

        /// <summary>
        /// Notify by the System when the state of the System has changed,
        /// for example when the state of a member Printer has changed.
        /// </summary>
        [Name("system-state-changed")]
        SystemStateChanged = 0x20000000,

        /// <summary>
        /// Notify by the System when all its Printers are stopped.
        /// </summary>
        [Name("system-stopped")]
        SystemStopped = 0x40000000,
        #endregion

		/// <summary>
		/// No Event
		/// </summary>
		[Name("none")]
		None = 0x00000000,

		#region Common Event groups

		/// <summary>
		/// All Events on a Document Object
		/// </summary>
		[Name("document-all")]
		DocumentAll = DocumentCompleted | DocumentConfigChanged | DocumentCreated | DocumentFetchable | DocumentStateChanged | DocumentStopped,

		/// <summary>
		/// All Events for a document state
		/// </summary>
		DocumentStateAll = DocumentCompleted | DocumentConfigChanged | DocumentCreated | DocumentStateChanged | DocumentStopped,

        /// <summary>
        /// All Events on a Job Object
        /// </summary>
        [Name("job-all")]
        JobAll = JobCompleted | JobConfigChanged | JobCreated | JobFetchable | JobProgress | JobStateChanged | JobStopped,

		/// <summary>
		/// All Events for a job state
		/// </summary>
		JobStateAll = JobCompleted | JobCreated | JobStateChanged | JobStopped,

        /// <summary>
        /// All Events on a Printer Object
        /// </summary>
        [Name("printer-all")]
        PrinterAll = PrinterConfigChanged | PrinterFinishingsChanged | PrinterMediaChanged | PrinterQueueOrderChanged | PrinterRestarted | PrinterShutdown | PrinterStateChanged | PrinterStopped,

		/// <summary>
		/// All Printer configuration related events
		/// </summary>
		PrinterConfigAll = PrinterConfigChanged | PrinterFinishingsChanged | PrinterMediaChanged,

		/// <summary>
		/// All Printer state events
		/// </summary>
		PrinterStateAll = PrinterRestarted | PrinterShutdown | PrinterStateChanged | PrinterStopped,

		#endregion

		/// <summary>
		/// Notify on all Events
		/// </summary>
		[Name("all")]
        All = DocumentAll | JobAll | PrinterAll | ResourceCanceled | ResourceConfigChanged | ResourceCreated | ResourceInstalled | ResourceStateChanged | PrinterCreated | PrinterDeleted | SystemConfigChanged | SystemStateChanged | SystemStopped,
	}
}
