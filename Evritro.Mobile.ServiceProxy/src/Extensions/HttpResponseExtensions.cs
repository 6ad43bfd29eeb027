/*
 * Turns a Flurl HTTP failure into one of the proxy's own exceptions. An inner exception already of
 * those types is rethrown, a timeout or a null parsed error body becomes a
 * CommunicationsException, a 401 or 403 becomes an UnauthorizedException with the caller's error
 * code, and a JSON error body becomes an ErrorResponseException.
 */
using System.Net;
using System.Threading.Tasks;
using Flurl.Http;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Models;

namespace Evritro.Mobile.ServiceProxy.Extensions;

public static class HttpResponseExtensions
{
    public static async Task<System.Exception> ToEvritroException(this FlurlHttpException flurlException, InternalErrorCodes errorCode)
    {
        // The inner exception is thrown, not returned, so an already-converted error keeps its
        // original detail.
        if (flurlException.InnerException is UnauthorizedException or CommunicationsException or ErrorResponseException)
        {
            throw flurlException.InnerException;
        }

        if (flurlException is FlurlHttpTimeoutException)
        {
            return new CommunicationsException(flurlException.Message);
        }

        if (flurlException.Call?.Response?.StatusCode == HttpStatusCode.Unauthorized || flurlException.Call?.Response?.StatusCode == HttpStatusCode.Forbidden)
        {
            return new UnauthorizedException(errorCode);
        }

        var errorResponse = await flurlException.GetResponseJsonAsync<HttpErrorResponse>();
        if (errorResponse != null)
        {
            return new ErrorResponseException(flurlException.Message, errorResponse);
        }

        return new CommunicationsException(flurlException.Message, flurlException.InnerException);
    }
}
