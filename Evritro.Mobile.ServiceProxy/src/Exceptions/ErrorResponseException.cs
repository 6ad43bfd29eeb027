/*
 * An exception that carries the parsed HTTP error body alongside the message. Body is null when no
 * body was available.
 */
using Evritro.Mobile.ServiceProxy.Models;

namespace Evritro.Mobile.ServiceProxy.Exceptions
{
    public class ErrorResponseException : Exception
    {
        public HttpErrorResponse? Body { get; }

        public ErrorResponseException(string message, HttpErrorResponse? response)
            : base(message)
        {
            Body = response;
        }
    }
}
