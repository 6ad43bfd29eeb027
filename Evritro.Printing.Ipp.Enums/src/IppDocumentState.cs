using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// IPP Document State
    /// </summary>
    public enum IppDocumentState
    {
        #region Document states

        /// <summary>
        ///  document in pending state.
        ///  No processing has occurred.
        /// </summary>
        [Name("pending")]
        Pending = 0x03,

        /// <summary>
        /// document in processing state.
        /// One or more objects is being generated from the document data and is being processed.
        /// </summary>
        [Name("processing")]
        Processing = 0x05,

        /// <summary>
        /// document in processing-stopped state.
        /// Processing has been stopped.
        /// </summary>
        [Name("processing-stopped")]
        ProcessingStopped = 0x06,

        /// <summary>
        /// document in canceled state.
        /// Canceled by a client
        /// </summary>
        [Name("canceled")]
        Canceled = 0x07,

        /// <summary>
        /// document in aborted state.
        /// Canceled by the Printer
        /// </summary>
        [Name("aborted")]
        Aborted = 0x08,

        /// <summary>
        /// document in completed state.
        /// The document has completed normally
        /// </summary>
        [Name("completed")]
        Completed = 0x09,
        #endregion
    }
}
