using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// IPP System State (PWG 5100.22)
    /// </summary>
    public enum IppSystemState
    {
        /// <summary>No printer is processing.</summary>
        [Name("idle")]
        Idle = 0x03,

        /// <summary>At least one printer is processing.</summary>
        [Name("processing")]
        Processing = 0x04,

        /// <summary>All printers are stopped.</summary>
        [Name("stopped")]
        Stopped = 0x05
    }
}
