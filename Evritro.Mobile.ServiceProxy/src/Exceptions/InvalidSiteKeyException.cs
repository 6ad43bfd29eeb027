/*
 * An exception always tagged with SiteKeyError (107), not InvalidSiteKey (123). Its three
 * constructors follow the usual Exception pattern.
 */
namespace Evritro.Mobile.ServiceProxy.Exceptions
{
    public class InvalidSiteKeyException : Exception
    {
        public InternalErrorCodes ErrorCode { get; } = InternalErrorCodes.SiteKeyError;

        public InvalidSiteKeyException(){}

        public InvalidSiteKeyException(string message) : base(message) { }

        public InvalidSiteKeyException(string message, Exception inner) : base(message, inner) { }
    }
}
