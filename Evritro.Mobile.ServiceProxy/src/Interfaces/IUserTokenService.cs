/*
 * Declares a token lifecycle: exchanging an authorization code, refreshing, revoking,
 * browser-based authentication for an email address that returns a token with claims, and browser
 * logout.
 */
using IdentityModel.OidcClient.Browser;
using Evritro.Mobile.ServiceProxy.Models;
using System.Security.Claims;

namespace Evritro.Mobile.ServiceProxy.Interfaces
{
    public interface IUserTokenService
    {
        Task<Token> ExchangeAuthorizationCodeAsync(string authorizationCode);

        Task<Token> RefreshAccessToken(Token token);

        Task RevokeToken(Token token);

        Task<(Token token, ClaimsPrincipal claims)> Authenticate(IBrowser browser, string emailAddress);

        Task Logout(IBrowser browser, Token token);
    }
}
