/*
 * Builds the service's Error values, one factory per failure, each pairing an error code, an HTTP
 * status, a user message and an admin message. Every factory goes through the private Error
 * helper, which adds the shared Context, so all errors from here carry the same context string.
 * Some factories also pass an anonymous object of detail; InvalidParameter's admin message holds a
 * {{Parameter}} token that matches the Parameter property of that object.
 */
using Evritro.Exceptions;
using System.Net;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService
{
    [Localizable]
    public static class Errors
    {
        /// <summary>
        /// UnhandledException and InvalidParameter show users this generic text, while only their
        /// admin message names the cause.
        /// </summary>
        public const string GenericErrorUserMessage = "Oops! Something went wrong. If this problem persists, please contact your Administrator.";
        public static string Context => "SecurePullPrintMobileDataServiceErrors";

        /// <summary>
        /// Each error code comes from the method name via nameof, so renaming a factory changes the
        /// code that clients receive.
        /// </summary>
        public static Error AuthorizationError()
        {
            return Error(
                nameof(AuthorizationError),
                HttpStatusCode.Unauthorized,
                "You are not authorized to access the requested resource.",
                "You are not authorized to access the requested resource."
                );
        }

        public static Error ForbiddenError()
        {
            return Error(
                nameof(ForbiddenError),
                HttpStatusCode.Forbidden,
                "You are not authorized to access the requested resource.",
                "You are not authorized to access the requested resource."
                );
        }

        public static Error UnhandledException(string exceptionName)
        {
            return Error(
                nameof(UnhandledException),
                HttpStatusCode.InternalServerError,
                GenericErrorUserMessage,
                "The operation failed due to an unhandled exception.",
                new { ExceptionName = exceptionName }
                );
        }

        /// <summary>
        /// The user sees only the generic message; the parameter name goes into the parameters,
        /// e.g. InvalidParameter("accountId") gives Parameter = "accountId" for the {{Parameter}}
        /// token.
        /// </summary>
        public static Error InvalidParameter(string parameter)
        {
            return Error(
                nameof(InvalidParameter),
                HttpStatusCode.BadRequest,
                GenericErrorUserMessage,
                "The operation failed due to an invalid {{Parameter}}.",
                new { Parameter = parameter }
                );
        }

        public static Error JobAccessForbidden()
        {
            return Error(
                nameof(JobAccessForbidden),
                HttpStatusCode.Forbidden,
                "Access to requested job has been denied.",
                "Access to requested job has been denied."
                );
        }

        /// <summary>
        /// Reports 400 rather than 403, and the rejected token is carried in the parameters as
        /// Token.
        /// </summary>
        public static Error JobDocumentLinkFailure(string token)
        {
            return Error(
                nameof(JobDocumentLinkFailure),
                HttpStatusCode.BadRequest,
                "The job document link token is not valid.",
                "The job document link token is not valid.",
                new { Token = token }
                );
        }

        /// <summary>
        /// Inside this class, the unqualified call Error(...) binds to this helper, while new
        /// Error(...) builds the type; parameters stays null for errors that have no detail.
        /// </summary>
        static Error Error(string errorCode, HttpStatusCode httpStatusCode, string userMessage, string adminMessage, object parameters = null)
        {
            return new Error(
                Context,
                errorCode,
                httpStatusCode,
                userMessage,
                adminMessage,
                parameters);
        }
    }
}
