/*
 * Keeps a Token in secure storage as six separate entries and rebuilds it from them. Each get of
 * the Token property runs a full load and returns a new object, so changes to that object are not
 * saved until it is assigned back. Each set writes all six entries. A missing refresh token loads
 * as an empty string. Missing or unparsable expiry and issue-time entries leave Token's own
 * defaults in place. A failed save is logged and rethrown as an UnauthorizedException.
 */
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Models;
using System;
using System.Globalization;

namespace Evritro.Mobile.ServiceProxy.Services
{
    public class TokenStorage : ITokenStorage
    {
        public static readonly string IssuedAtKey = "issued_at";
        private readonly ISecureStorage _secureStorage;
        private readonly ILogger _logger;

        public Token Token
        {
            get => LoadToken();
            set => SaveToken(value);
        }

        public TokenStorage(ISecureStorage secureStorage, ILogger<TokenStorage> logger)
        {
            _secureStorage = secureStorage;
            _logger = logger;
        }

        private Token LoadToken()
        {
            var token = new Token
            {
                IdToken = _secureStorage.GetProperty("id_token"),
                AccessToken = _secureStorage.GetProperty("access_token"),
                RefreshToken = _secureStorage.GetProperty("refresh_token") ?? string.Empty,
                TokenType = _secureStorage.GetProperty("token_type"),
            };

            // ExpiresIn keeps its default when the entry is absent or is not an integer.
            if (int.TryParse(_secureStorage.GetProperty("expires_in"), out var expiresIn))
            {
                token.ExpiresIn = expiresIn;
            }

            // The exact "O" pattern matches the text that SaveToken writes. AdjustToUniversal
            // returns the parsed time as UTC.
            if (DateTime.TryParseExact(_secureStorage.GetProperty(IssuedAtKey), "O", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var issuedAt))
            {
                token.IssuedAt = issuedAt;
            }

            return token;
        }

        private void SaveToken(Token token)
        {
            // The entries are written one by one. If a later write throws, the earlier entries
            // keep their new values while the rest keep their old ones.
            try
            {
                _secureStorage.SetProperty("id_token", token.IdToken, false);
                _secureStorage.SetProperty("access_token", token.AccessToken, false);
                _secureStorage.SetProperty("refresh_token", token.RefreshToken, false);
                _secureStorage.SetProperty("token_type", token.TokenType, false);
                _secureStorage.SetProperty("expires_in", token.ExpiresIn.ToString(), false);
                _secureStorage.SetProperty(IssuedAtKey, token.IssuedAt.ToString("O", CultureInfo.InvariantCulture), false);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to save user token to secure storage.");
                // The original exception is only logged. The thrown exception carries the
                // SaveTokenStorageError code and passes null as its third argument.
                throw new UnauthorizedException(InternalErrorCodes.SaveTokenStorageError, "Failed to save user token to secure storage.", null);
            }
        }
    }
}
