/*
 * Registers the user by sending a GET with the token as OAuth bearer credentials to the given
 * server URL, and returns the registration response. Flurl HTTP failures are logged and rethrown
 * as converted exceptions carrying the registration error code. Other failures are logged and
 * rethrown unchanged. A call that completes without a response object raises
 * UnauthorizedException.
 */
using Flurl.Http;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models;

namespace Evritro.Mobile.ServiceProxy.Services
{
    public class DeviceTokenRegistration
    {
        public string DeviceToken { get; set; }
    }

    public class MobileRegistrationApiService : BaseDataService, IMobileRegistrationApi
    {
        public const string ClientName = "MobileRegistrationService";

        public MobileRegistrationApiService(ILogger<MobileRegistrationApiService> logger, IHttpClientFactory httpClientFactory)
            : base(logger, httpClientFactory, ClientName)
        {
        }

        public async Task<MobileRegistrationResponse> RegisterAsync(string token, string serverUrl)
        {
            Logger.LogDebug("Start registering user with token");
            
            MobileRegistrationResponse result = null;
            try
            {
                result = await (DataClient.Request(serverUrl).WithOAuthBearerToken(token).GetJsonAsync<MobileRegistrationResponse>());
            }
            catch (FlurlHttpException flurlHttpException)
            {
                Logger.LogError(flurlHttpException, "Failed to register user with token due to flurl exception");
                // Only Flurl HTTP errors are converted, and they are tagged with the registration
                // API error code.
                throw await flurlHttpException.ToEvritroException(InternalErrorCodes.MobileRegistrationApiError);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Failed to register user with token due to unknown exception");
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }

            // A completed call that produced no response object is treated as an invalid
            // registration rather than returned as null.
            if (result == null)
            {
                throw new UnauthorizedException(InternalErrorCodes.RegistrationInvalidResponse, "Invalid response");
            }

            return result;
        }
    }
}
