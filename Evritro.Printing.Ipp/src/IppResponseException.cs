using System;
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// Exception that carries the IPP response it relates to; the constructors differ only in the
    /// status code passed to the base class.
    /// </summary>
    public class IppResponseException : IppException
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="IppResponseException" /> class.
        /// </summary>
        public IppResponseException(
            IppResponseMessage response,
            string message = null)
            : base(message, null)
        {
            Response = response;
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="IppResponseException" /> class.
        /// </summary>
        public IppResponseException(
            Exception inner,
            IppResponseMessage response,
            string message = null)
            : base(IppStatusCode.ClientErrorBadRequest, message, inner)
        {
            Response = response;
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="IppResponseException" /> class.
        /// </summary>
        public IppResponseException(
            IppStatusCode statusCode,
            IppResponseMessage response,
            string message = null)
            : base(statusCode, message, null)
        {
            Response = response;
        }

        /// <summary>
        /// Gets the reference to the encapsulated IPP response message.
        /// </summary>
        public IppResponseMessage Response { get; }
    }
}
