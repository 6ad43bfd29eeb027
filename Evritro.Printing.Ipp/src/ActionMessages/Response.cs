/*
 * Wraps a raw IPP response message; Attributes reads through to it and is null when no message was
 * given.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class Response
    {
        public Response(IppResponseMessage response)
        {
            RawResponse = response;
        }

        public IppResponseMessage RawResponse { get; }

        public IppAttributeCollection Attributes => RawResponse?.Attributes;
    }
}
