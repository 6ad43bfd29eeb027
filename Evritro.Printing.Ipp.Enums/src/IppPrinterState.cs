using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// IPP Printer State (RFC 8011 section 5.4.11)
    /// </summary>
    public enum IppPrinterState
    {
        /// <summary>New jobs can start processing without waiting.</summary>
        [Name("idle")]
        Idle = 0x03,

        /// <summary>Jobs are processing; new jobs wait.</summary>
        [Name("processing")]
        Processing = 0x04,

        /// <summary>No jobs can be processed until the printer is restarted.</summary>
        [Name("stopped")]
        Stopped = 0x05
    }
}
