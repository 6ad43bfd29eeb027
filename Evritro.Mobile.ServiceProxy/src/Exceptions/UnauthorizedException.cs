/*
 * An exception for authorization failures that carries an InternalErrorCodes value; the
 * parameterless form uses None.
 */
using System;

namespace Evritro.Mobile.ServiceProxy.Exceptions
{
    public class UnauthorizedException : Exception
    {
        public UnauthorizedException() :
            this(InternalErrorCodes.None)
        { }

        /// <summary>
        /// A null message gives the base Exception's default text.
        /// </summary>
        public UnauthorizedException(InternalErrorCodes segment, string? message = null, Exception? inner = null)
        : base(message, inner)
        {
            ErrorCode = segment;
        }

        public InternalErrorCodes ErrorCode { get; }
    }
}
