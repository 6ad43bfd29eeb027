using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// An IPP error with the status code that reports it; a bad request unless a code is given.
    /// </summary>
    public class IppException : Exception
    {
        public IppException(string message)
            : this(IppStatusCode.ClientErrorBadRequest, message, null)
        {
        }

        public IppException(string message, Exception innerException)
            : this(IppStatusCode.ClientErrorBadRequest, message, innerException)
        {
        }

        public IppException(IppStatusCode statusCode, string message)
            : this(statusCode, message, null)
        {
        }

        public IppException(IppStatusCode statusCode, string message, Exception innerException)
            : base(message, innerException)
        {
            StatusCode = statusCode;
        }

        /// <summary>
        /// Gets the IPP status code of the error.
        /// </summary>
        public IppStatusCode StatusCode { get; }
    }
}
