/*
 * Exception that carries an Error. The message of the error-based constructor is the given text,
 * or else the message of the inner exception or of its own inner exception, followed by the
 * error's parameters.
 */
using System;
using System.Linq;

namespace Evritro.Exceptions
{
    public class EvritroException : Exception
    {
        public Error Error { get; }

        public EvritroException(Error error, string message = null, Exception innerException = null)
            : base(DeveloperMessage(message, error ?? throw new ArgumentNullException(nameof(error)), innerException), innerException)
        {
            Error = error;
        }

        /// <summary>
        /// This constructor leaves Error null.
        /// </summary>
        public EvritroException(string message = null, Exception innerException = null)
            : base(message, innerException)
        {
        }

        private static string DeveloperMessage(string message, Error error, Exception innerException)
        {
            if (error == null) 
                throw new ArgumentNullException(nameof(error));

            var paramsString = string.Join(" ", error.Parameters.Select(kv => "[" + kv.Key + "=" + kv.Value + "]"));
            if (string.IsNullOrWhiteSpace(message) && innerException != null)
            {
                message = innerException.Message;
                if (string.IsNullOrWhiteSpace(message) && innerException.InnerException != null)
                {
                    message = innerException.InnerException.Message;
                }
            }

            // For example, "Not found" with parameters {Id=5} gives "Not found [Id=5]". With no
            // usable message, only the parameter list is returned.
            return !string.IsNullOrWhiteSpace(message) ? message + " " + paramsString : paramsString;
        }
    }
}
