using System;

namespace Evritro.Mobile.Forms.Core.Exceptions
{
    /// <summary>
    /// View Resolution Exception
    /// </summary>
    /// <seealso cref="System.Exception" />
    public class ViewResolutionException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewResolutionException"/> class.
        /// </summary>
        public ViewResolutionException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewResolutionException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ViewResolutionException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewResolutionException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ViewResolutionException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
