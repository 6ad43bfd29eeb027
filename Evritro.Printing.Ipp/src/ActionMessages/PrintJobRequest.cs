/*
 * Print-job request carrying attribute fidelity, which defaults to the value converted from false,
 * and a DocumentStream callback that receives this request and asynchronously supplies the
 * document data.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.Operation;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class PrintJobRequest : Request
    {
        public PrintJobRequest()
        {}

        public PrintJobRequest(Request other)
            : base(other)
        {}

        public IppAttributeFidelity AttributeFidelity { get; set; } = (IppAttributeFidelity)false;

        public Func<PrintJobRequest, Task<Stream>> DocumentStream { get; set; }
    }
}
