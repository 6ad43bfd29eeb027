/*
 * Calls the user-account web API through the named HTTP client that the base service creates from
 * the factory. Both methods target the users/application-passwords/mobile path with the bearer
 * token the caller passes in. RetrieveUserPinCode sends a GET request, and CreateUserPinCode sends
 * a POST request with no content. Each parses the JSON reply into a PinCodeResponse. Both run
 * inside the base class's ExecuteFlurlAsync with the same error code.
 */
using Flurl.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Models;
using System.Net.Http;
using System.Threading.Tasks;

namespace Evritro.Mobile.ServiceProxy.Services
{
    public class UserAccountService : BaseDataService, IUserAccountService
    {
        /// <summary>
        /// This name is passed to the base constructor together with the HTTP client factory.
        /// </summary>
        public const string ClientName = "UserAccountServiceClient";

        public UserAccountService(ILogger<UserAccountService> logger, IHttpClientFactory httpClientFactory) : base(logger, httpClientFactory, ClientName)
        {

        }

        public Task<PinCodeResponse> RetrieveUserPinCode(string customerId, string token)
        {
            return ExecuteFlurlAsync(() => DataClient
                .Request("users", "application-passwords", "mobile")
                .WithOAuthBearerToken(token)
                .GetJsonAsync<PinCodeResponse>(),
                errorCode: InternalErrorCodes.RetrieveAppCodeError);
        }

        /// <summary>
        /// This method uses the RetrieveAppCodeError code, the same one RetrieveUserPinCode uses,
        /// so a failure's error code alone does not show which of the two calls failed.
        /// </summary>
        public Task<PinCodeResponse> CreateUserPinCode(string customerId, string token)
        {
            return ExecuteFlurlAsync(() => DataClient
                .Request("users", "application-passwords", "mobile")
                .WithOAuthBearerToken(token)
                .PostAsync(null)
                .ReceiveJson<PinCodeResponse>(),
                errorCode: InternalErrorCodes.RetrieveAppCodeError);
        }
    }
}
