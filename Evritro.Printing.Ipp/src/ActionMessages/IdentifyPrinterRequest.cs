/*
 * Request message asking the printer to identify itself. It carries which identify actions to use,
 * a message to display and whether to play a sound. The message defaults to "Identity Printer" and
 * PlaySound defaults to true, so a plain new instance asks for both.
 */
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.PrinterDescription;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class IdentifyPrinterRequest : Request
    {
        public IdentifyPrinterRequest()
        {}

        public IdentifyPrinterRequest(Request other)
            : base(other)
        {}

        public IdentifyActionSupported ActionsSupported { get; set; }

        /// <summary>
        /// Display message (if supported)
        /// </summary>
        public string Message { get; set; } = "Identity Printer";

        /// <summary>
        /// Play audible indicator (if supported)
        /// </summary>
        public bool PlaySound { get; set; } = true;
        
    }
}
