/*
 * Obtains, refreshes and revokes OAuth tokens and runs browser-based OIDC sign-in and sign-out
 * against the current cloud environment's login service. Each call reads the resolver and
 * CustomerId afresh, so the endpoint and tenant follow whatever is configured at that moment.
 * Token-endpoint and revocation errors are logged by LogResponse first and then raised as
 * UnauthorizedException with GetTokenError; the server's error text goes only to the log. Logout
 * ends the browser session and then calls RevokeToken, so its revocation rules apply there too.
 */
using Microsoft.Extensions.Logging;
using Evritro.Mobile.ServiceProxy.Authentication;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Models;
using IdentityModel.Client;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using System;
using System.Threading.Tasks;
using Evritro.Mobile.ServiceProxy.Extensions;
using System.Net.Http;

namespace Evritro.Mobile.ServiceProxy.Services
{
    /// <summary>
    /// Token endpoints, revocation and sign-in all build URLs from the current cloud environment's
    /// login endpoint plus the customer id.
    /// </summary>
    public class UserTokenService : BaseDataService, IUserTokenService
    {
        /// <summary>
        /// Handed to the base constructor with the logger and factory; the HttpClient used by the
        /// token, refresh and revocation calls is inherited from the base class.
        /// </summary>
        public const string ClientName = "IdentityServiceClient";
        private const string ClientId = "YOUR_CLIENT_ID";
        private const string ClientSecret = "YOUR_CLIENT_SECRET";
        /// <summary>
        /// offline_access is needed for a refresh token to be issued.
        /// </summary>
        private const string Scope = "openid profile email urn:mps:scope:customer-id urn:mps:scope:profile urn:mps:scope:mobile:user cloudprint:jobs:me cloudprint:printers.readonly offline_access";


        /// <summary>
        /// Neither dependency's values are cached; CustomerId and Current are read inside each
        /// request, so a change takes effect on the next call.
        /// </summary>
        private readonly IServerSettings _serverSettings;
        private readonly ICloudEnvironmentResolver _cloudEnvironmentResolver;


        /// <summary>
        /// Only the settings and resolver are null-checked here; the logger and factory go straight
        /// to the base constructor.
        /// </summary>
        public UserTokenService(IServerSettings serverSettings, ICloudEnvironmentResolver cloudEnvironmentResolver, ILogger<UserTokenService> logger, IHttpClientFactory httpClientFactory) : base(logger, httpClientFactory, ClientName)
        {
            _serverSettings = serverSettings ?? throw new ArgumentNullException(nameof(serverSettings));
            _cloudEnvironmentResolver = cloudEnvironmentResolver ?? throw new ArgumentNullException(nameof(cloudEnvironmentResolver));

        }

        public async Task<Token> ExchangeAuthorizationCodeAsync(string authorizationCode)
        {
            // Example: with login endpoint L and CustomerId "c1" the address is
            // L/c1/connect/token; with CustomerId null it is L/common/connect/token. The grant
            // type is a custom URN rather than the standard authorization_code value.
            var response = await HttpClient.RequestAuthorizationCodeTokenAsync(new AuthorizationCodeTokenRequest
            {
                Address = _cloudEnvironmentResolver.Current.ServiceEndpoint("login", "https") + "/" + (_serverSettings.CustomerId ?? "common") + "/connect/token",
                ClientId = ClientId,
                ClientSecret = ClientSecret,
                Code = authorizationCode,
                RedirectUri = "https://mobile.local/login/connect/token",
                GrantType = "urn:mps:oauth:grant-type:authorization-code"
            });

            // Logging comes before the error check so a failing body is recorded before the throw
            // discards it.
            LogResponse(response);

            if (response.IsError)
            {
                throw new UnauthorizedException(InternalErrorCodes.GetTokenError);
            }

            return response.ToToken();
        }

        public async Task<Token> RefreshAccessToken(Token token)
        {

            // A token loaded through TokenStorage carries an empty RefreshToken rather than null
            // when none was stored, so the request is still sent; a rejection then lands in the
            // IsError branch below.
            var tokenResponse = await HttpClient.RequestRefreshTokenAsync(new RefreshTokenRequest
            {
                Address = $"{_cloudEnvironmentResolver.Current.ServiceEndpoint("login", "https")}/{_serverSettings.CustomerId ?? "common"}/connect/token",
                ClientId = ClientId,
                ClientSecret = ClientSecret,
                RefreshToken = token.RefreshToken
            });


            LogResponse(tokenResponse);

            if (tokenResponse.IsError)
            {
                throw new UnauthorizedException(InternalErrorCodes.GetTokenError);
            }


            // The new token is only returned, not stored; persisting it is up to the caller.
            return tokenResponse.ToToken();
        }

        public async Task RevokeToken(Token token)
        {

            // The refresh token is revoked first, every time.
            await RevokeToken(token.RefreshToken, "refresh_token");

            // The access token is revoked only while it still counts as valid; an expired one is
            // skipped.
            if (!token.RequireRefresh())
            {
                await RevokeToken(token.AccessToken, "access_token");
            }
        }
        /// <summary>
        /// The hint tells the revocation endpoint which kind of token it is receiving; the address
        /// uses the same tenant rule as the token endpoint, ending in /connect/revocation.
        /// </summary>
        private async Task RevokeToken(string token, string tokenTypeHint)
        {
            var revokeResponse = await HttpClient.RevokeTokenAsync(new TokenRevocationRequest
            {
                Address = $"{_cloudEnvironmentResolver.Current.ServiceEndpoint("login", "https")}/{_serverSettings.CustomerId ?? "common"}/connect/revocation",
                ClientId = ClientId,
                ClientSecret = ClientSecret,
                TokenTypeHint = tokenTypeHint,
                Token = token
            });

            LogResponse(revokeResponse);

            if (revokeResponse.IsError)
            {
                // Any revocation error throws, so a failed refresh-token revoke stops the
                // access-token revoke.
                throw new UnauthorizedException(InternalErrorCodes.GetTokenError);
            }
        }

        /// <summary>
        /// The authority includes the tenant segment, so discovery and issuer checks run per
        /// customer id; the caller's browser carries the interactive part of the flow.
        /// </summary>
        public async Task<(Token token, System.Security.Claims.ClaimsPrincipal claims)> Authenticate(IBrowser browser, string emailAddress)
        {
            var options = new OidcClientOptions
            {
                Authority = _cloudEnvironmentResolver.Current.ServiceEndpoint("login", "https") + "/" + (_serverSettings.CustomerId ?? "common"),
                ClientId = ClientId,
                ClientSecret = ClientSecret,
                Scope = Scope,
                RedirectUri = "sppmobile://localhost/signin-oidc",
                Browser = browser,
            };

            // Issuer comparison ignores case, so endpoints differing only in casing still
            // validate.
            var authorityValidationStrategy = new AuthorityValidationStrategy(StringComparison.OrdinalIgnoreCase);

            options.Policy.Discovery.AuthorityValidationStrategy = authorityValidationStrategy;

            // The api endpoint plus "/login" is accepted as an issuer whatever the customer id is.
            AddValidIssuer(_cloudEnvironmentResolver.Current.ServiceEndpoint("api", "https") + "/login");
            // The login endpoint plus the tenant path (or "/common") is accepted as issuer; a null
            // endpoint becomes "" and is skipped by AddValidIssuer.
            AddValidIssuer(_cloudEnvironmentResolver.Current.ServiceEndpoint("login", "https") ?? "", "/" + (_serverSettings.CustomerId ?? "common"));
            // Without a customer id the "common" authority can return a tenant-templated issuer,
            // so "/{tenantid}" is accepted too.
            if (!_serverSettings.CustomerId.IsPresent())
            {
                AddValidIssuer(_cloudEnvironmentResolver.Current.ServiceEndpoint("login", "https") ?? "", "/{tenantid}");
            }

            // Local function that appends to the strategy created above. Example: base L with path
            // "/common" adds "L/common"; a null path adds L alone.
            void AddValidIssuer(string baseUrl, string? path = null)
            {
                // Empty bases are skipped so a blank issuer is never allowed.
                if (baseUrl.IsMissing())
                {
                    return;
                }

                if (path.IsPresent())
                {
                    baseUrl += path;
                }

                authorityValidationStrategy.AdditionalIssuerNames.Add(baseUrl);
            }

            var client = new OidcClient(options);
            // login_hint passes the email to the sign-in page as a standard OIDC hint; the options
            // object is used only for this one client.
            var loginResult = await client.LoginAsync(new LoginRequest
            {
                FrontChannelExtraParameters = new Parameters
                {
                    { "login_hint", emailAddress }
                }
            });

            LogResponse(loginResult);

            if (loginResult.IsError)
            {
                throw new UnauthorizedException(InternalErrorCodes.GetTokenError);
            }

            // Returns the converted token together with the claims principal built by the OIDC
            // client from the sign-in.
            return (loginResult.ToToken(), loginResult.User);
        }

        public async Task Logout(IBrowser browser, Token token)
        {
            // Same authority rule as sign-in, but with no scope and the https redirect instead of
            // the app's custom scheme.
            var options = new OidcClientOptions
            {
                Authority = _cloudEnvironmentResolver.Current.ServiceEndpoint("login", "https") + "/" + (_serverSettings.CustomerId ?? "common"),
                ClientId = ClientId,
                ClientSecret = ClientSecret,
                RedirectUri = "https://mobile.local/login/connect/token",
                Browser = browser,
            };

            var client = new OidcClient(options);

            var response = await client.LogoutAsync(new LogoutRequest
            {
                IdTokenHint = token.IdToken
            });

            // A logout failure is only logged, so token revocation still runs.
            if (response.IsError)
            {
                Logger.LogDebug("OIDC logout failure: '{Error}' '{ErrorDescription}'", response.Error, response.ErrorDescription);
            }

            // Revocation can still throw UnauthorizedException even when the browser logout
            // succeeded.
            await RevokeToken(token);
        }


        /// <summary>
        /// The null guard serves the LoginResult overload, whose TokenResponse can be absent.
        /// </summary>
        private void LogResponse(ProtocolResponse? protocolResponse)
        {
            if (protocolResponse is null)
            {
                return;
            }

            // Only error responses are logged, at debug level, with the raw body.
            if (!protocolResponse.IsError)
            {
                return;
            }

            Logger.LogDebug("OIDC protocol response" + Environment.NewLine + "{Raw}", protocolResponse.Raw);
        }

        /// <summary>
        /// When a login fails without a token response, nothing is logged through this path; only
        /// the exception in Authenticate reports it.
        /// </summary>
        private void LogResponse(LoginResult loginResult)
        {
            LogResponse(loginResult.TokenResponse);
        }

    }
}
