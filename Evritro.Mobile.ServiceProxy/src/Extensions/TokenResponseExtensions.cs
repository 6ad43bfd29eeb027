/*
 * Converts IdentityModel token responses, either directly or from an OIDC login result, into the
 * app's Token model.
 */
using System;
using IdentityModel.Client;
using IdentityModel.OidcClient;
using Evritro.Mobile.ServiceProxy.Models;

namespace Evritro.Mobile.ServiceProxy.Extensions
{
    public static class TokenResponseExtensions
    {
        public static Token ToToken(this TokenResponse tokenResponse) => new()
        {
            IssuedAt = DateTime.UtcNow,
            IdToken = tokenResponse.IdentityToken,
            AccessToken = tokenResponse.AccessToken,
            RefreshToken = tokenResponse.RefreshToken,
            ExpiresIn = tokenResponse.ExpiresIn,
            TokenType = tokenResponse.TokenType
        };

        /// <summary>
        /// Requires the login result to have a non-null TokenResponse.
        /// </summary>
        public static Token ToToken(this LoginResult loginResult) => loginResult.TokenResponse.ToToken();
    }
}
