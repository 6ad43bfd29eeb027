using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// IPP Resource State (PWG 5100.22)
    /// </summary>
    public enum IppResourceState
    {
        /// <summary>Created but not yet usable.</summary>
        [Name("pending")]
        Pending = 0x03,

        /// <summary>Ready to be installed.</summary>
        [Name("available")]
        Available = 0x04,

        /// <summary>Installed and in use.</summary>
        [Name("installed")]
        Installed = 0x05,

        /// <summary>Canceled by an administrator.</summary>
        [Name("canceled")]
        Canceled = 0x06,

        /// <summary>Aborted by the system.</summary>
        [Name("aborted")]
        Aborted = 0x07
    }
}
