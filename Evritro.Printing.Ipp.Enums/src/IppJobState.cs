using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// IPP Job State
    /// </summary>
    public enum IppJobState
    {
        /// <summary>
        ///  job in pending state.
        ///  Has not yet been scheduled for processing.
        /// </summary>
        [Name("pending")]
        Pending = 0x03,

        /// <summary>
        ///  job in held state.
        ///  Not yet been scheduled for processing.
        /// </summary>
        [Name("held")]
        Held = 0x04,

        /// <summary>
        /// job in processing state.
        /// Is being processed and its job state reason is 'job-printing'.
        /// </summary>
        [Name("processing")]
        Processing = 0x05,

        /// <summary>
        /// job in processing-stopped state.
        /// Has been stopped and its job state reason is 'printer-stopped'.
        /// </summary>
        [Name("processing-stopped")]
        ProcessingStopped = 0x06,

        /// <summary>
        /// job in canceled state.
        /// Canceled by an Operator.
        /// </summary>
        [Name("canceled")]
        Canceled = 0x07,

        /// <summary>
        /// job in aborted state.
        /// Canceled by the Printer.
        /// </summary>
        [Name("aborted")]
        Aborted = 0x08,

        /// <summary>
        /// job in completed state.
        /// To have completed normally.
        /// </summary>
        [Name("completed")]
        Completed = 0x09
    }
}
