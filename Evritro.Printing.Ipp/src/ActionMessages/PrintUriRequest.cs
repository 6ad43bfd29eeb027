/*
 * Print-URI request that names the document by DocumentUri rather than supplying a stream;
 * attribute fidelity defaults to the value converted from false.
 */
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.Operation;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class PrintUriRequest : Request
    {
        public PrintUriRequest()
        {}

        public PrintUriRequest(Request other)
            : base(other)
        {}

        public IppAttributeFidelity AttributeFidelity { get; set; } = (IppAttributeFidelity)false;

        public DocumentUri DocumentUri { get; set; }
    }
}
