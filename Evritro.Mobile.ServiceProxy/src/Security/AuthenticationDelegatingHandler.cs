/*
 * Adds a bearer access token to outgoing HTTP requests and retries each request once with a token
 * fetched again from the injected provider when the server answers 401 Unauthorized or 403
 * Forbidden.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Evritro.Mobile.ServiceProxy.Interfaces;

namespace Evritro.Mobile.ServiceProxy.Security
{
    public class AuthenticationDelegatingHandler : DelegatingHandler
    {
        private readonly ITokenProvider _tokenProvider;

        public AuthenticationDelegatingHandler(ITokenProvider tokenProvider)
        {
            _tokenProvider = tokenProvider;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // A caller's own Authorization header is kept as it is, and only requests without one
            // get the provider's token, fetched with false.
            if (!request.Headers.Contains("Authorization"))
            {
                var token = await _tokenProvider.GetTokenAsync(false);

                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.AccessToken);
            }

            HttpResponseMessage response = await base.SendAsync(request, cancellationToken);

            // Both 401 and 403 lead to one retry only. The provider is asked again with true, the
            // header is replaced even if the caller set it, and the second response is returned
            // whatever its status.
            if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
            {
                var token = await _tokenProvider.GetTokenAsync(true);

                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.AccessToken);

                response = await base.SendAsync(request, cancellationToken);
            }

            return response;
        }
    }
}
