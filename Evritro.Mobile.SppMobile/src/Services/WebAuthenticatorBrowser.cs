/*
 * Adapts the platform web authenticator to the OIDC client's browser interface. It opens the start
 * URL, waits for the callback, and hands the returned properties back as a URL the client can
 * parse.
 */
using IdentityModel.OidcClient.Browser;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.Authentication;

namespace Evritro.Mobile.SppMobile.Services
{
    class WebAuthenticatorBrowser : IBrowser
    {
        readonly string _callbackUrl;

        public WebAuthenticatorBrowser(string callbackUrl = null)

        {
            _callbackUrl = callbackUrl ?? "";
        }

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                // An empty or missing callbackUrl falls back to the OIDC end URL.
                var redirectUrl = string.IsNullOrEmpty(_callbackUrl) ?
                    options.EndUrl : _callbackUrl;

                var authresult = await WebAuthenticator.AuthenticateAsync(new WebAuthenticatorOptions
                {
                    Url = new Uri(options.StartUrl),
                    CallbackUrl = new Uri(redirectUrl),
                    PrefersEphemeralWebBrowserSession = true
                });

                // IMPORTANT: need to re-wrap the result as a URL that the OidcClient expects
                var result = ToRawIdentityUrl(options.EndUrl, authresult);

                return new BrowserResult()
                {
                    Response = result
                };
            }
            catch (Exception ex)
            {
                // Any exception becomes UnknownError carrying the exception text, rather than
                // propagating to the OIDC client.
                return new BrowserResult()
                {
                    ResultType = BrowserResultType.UnknownError,
                    Error = ex.ToString()
                };
            }
        }

        public string ToRawIdentityUrl(string redirectUrl, WebAuthenticatorResult result)
        {
            // Properties code=a and state=b with end URL X give X#code=a&state=b, and the values
            // are joined without URL encoding.
            var parameters = result.Properties.Select(pair => $"{pair.Key}={pair.Value}");
            var values = String.Join("&", parameters);

            return $"{redirectUrl}#{values}";
        }
    }
}
