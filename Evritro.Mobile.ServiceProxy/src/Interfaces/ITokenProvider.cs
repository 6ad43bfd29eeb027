using Evritro.Mobile.ServiceProxy.Models;

namespace Evritro.Mobile.ServiceProxy.Interfaces
{
    /// <summary>
    /// Provides tokens used for authentication for secure APIs.
    /// </summary>
    public interface ITokenProvider
    {
        bool HasValidToken();

        /// <summary>
        /// Returns the current token; forceRefresh requests a refresh even if the stored token is
        /// still valid.
        /// </summary>
        Task<Token> GetTokenAsync(bool forceRefresh = false);

        /// <summary>
        /// Persists the given token and returns it.
        /// </summary>
        Token SaveToken(Token token);

        Task<Token> ExchangeAuthorizationCodeAsync(string authCode);

        Task RevokeToken();
    }
}
