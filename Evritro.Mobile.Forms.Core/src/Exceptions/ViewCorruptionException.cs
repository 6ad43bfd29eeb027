using System;

namespace Evritro.Mobile.Forms.Core.Exceptions
{
    /// <summary>
    /// If view does not inherits IView, typically action will be used after view is resolved
    /// </summary>
    /// <seealso cref="System.Exception" />
    public class ViewCorruptionException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCorruptionException"/> class.
        /// </summary>
        public ViewCorruptionException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCorruptionException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ViewCorruptionException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCorruptionException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ViewCorruptionException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
