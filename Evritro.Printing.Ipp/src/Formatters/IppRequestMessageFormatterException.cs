/*
 * Exception that carries the IppRequestMessage it concerns, along with the status code and message
 * passed to IppException; Allowed and Consumed can be set only from inside this assembly.
 */
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.Formatters
{
    public sealed class IppRequestMessageFormatterException : IppException
    {
        public IppRequestMessageFormatterException(IppRequestMessage request, IppStatusCode statusCode, string message) : base(statusCode, message)
        {
            Request = request;
        }

        public IppRequestMessage Request { get; }

        public long Allowed { get; internal set; }
        public long Consumed { get; internal set; }
    }
}
