using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// IPP operation ids (RFC 8011 section 5.4.15, CUPS extensions from 0x4001)
    /// </summary>
    public enum IppOperation
    {
        /// <summary>Print-Job</summary>
        [Name("Print-Job")]
        PrintJob = 0x0002,

        /// <summary>Print-URI</summary>
        [Name("Print-URI")]
        PrintUri = 0x0003,

        /// <summary>Validate-Job</summary>
        [Name("Validate-Job")]
        ValidateJob = 0x0004,

        /// <summary>Create-Job</summary>
        [Name("Create-Job")]
        CreateJob = 0x0005,

        /// <summary>Send-Document</summary>
        [Name("Send-Document")]
        SendDocument = 0x0006,

        /// <summary>Cancel-Job</summary>
        [Name("Cancel-Job")]
        CancelJob = 0x0008,

        /// <summary>Get-Job-Attributes</summary>
        [Name("Get-Job-Attributes")]
        GetJobAttributes = 0x0009,

        /// <summary>Get-Printer-Attributes</summary>
        [Name("Get-Printer-Attributes")]
        GetPrinterAttributes = 0x000B,

        /// <summary>Identify-Printer</summary>
        [Name("Identify-Printer")]
        IdentifyPrinter = 0x003C,

        /// <summary>CUPS-Get-Printers</summary>
        [Name("CUPS-Get-Printers")]
        CupsGetPrinters = 0x4002
    }
}
