/*
 * Supplies access tokens from a shared token store and refreshes them through the token service
 * when needed. GetTokenAsync refreshes when forced or when RequireRefresh reports the token near
 * expiry, then writes the result back. A one-slot semaphore serializes refreshes, so concurrent
 * callers holding the same stale token refresh it once unless forced.
 */
using System;
using System.Net.Http.Headers;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Printing.Ipp.Authentication;

namespace Evritro.Mobile.ServiceProxy.Security;

public class UserTokenProvider : ITokenProvider, IAuthenticationProvider
{
    private readonly IUserTokenService _tokenService;
    private readonly ITokenStorage _tokenStorage;
    private readonly ILogger _logger;
    private readonly SemaphoreSlim _semaphore;

    public UserTokenProvider(IUserTokenService tokenService, ITokenStorage tokenStorage, ILogger<UserTokenProvider> logger)
    {
        _tokenService = tokenService;
        _tokenStorage = tokenStorage;
        _logger = logger;
        _semaphore = new SemaphoreSlim(1, 1);
    }

    public async Task<AuthenticationHeaderValue> GetAuthenticationHeaderAsync(CancellationToken cancellationToken)
    {
        // TokenType falls back to Bearer; failures from GetTokenAsync, such as
        // UnauthorizedException, propagate unchanged.
        var token = await GetTokenAsync();
        return new AuthenticationHeaderValue(token.TokenType ?? "Bearer", token.AccessToken);
    }

    /// <summary>
    /// Check to see if we have a valid token. This is a quick check that doesn't take into consideration expired tokens.
    /// </summary>
    public bool HasValidToken()
    {
        // A null stored token gives false; an expired token still counts as valid when it carries
        // a refresh token.
        return _tokenStorage.Token.IsValid();
    }

    /// <summary>
    /// Get a valid token, this will automatically run the refresh flow (in addition to other validation) if required.
    /// </summary>
    /// <exception cref="UnauthorizedException"></exception>
    public async Task<Token> GetTokenAsync(bool forceRefresh = false)
    {
        var token = _tokenStorage.Token;
        if (token == null)
        {
            throw new UnauthorizedException();
        }
        
        if (forceRefresh || token.RequireRefresh())
        {
            // An expired token without a refresh token cannot be renewed, so the caller is treated
            // as unauthorized.
            if (String.IsNullOrWhiteSpace(token.RefreshToken))
            {
                throw new UnauthorizedException();
            }
            await _semaphore.WaitAsync();
            try
            {
                // Re-read after waiting: another caller may already have stored a fresh token, and
                // the repeated check then skips a second refresh.
                token = _tokenStorage.Token;
                if (forceRefresh || token.RequireRefresh())
                {
                    // If the refresh throws, the finally still releases the semaphore and the old
                    // token stays in storage.
                    token = await _tokenService.RefreshAccessToken(token);
                    _tokenStorage.Token = token;
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        return token;
    }

    /// <summary>
    /// Allows external components to push a token to current storage
    /// </summary>
    /// <exception cref="ArgumentException"></exception>
    public Token SaveToken(Token? token)
    {
        // IsValid returns false for null, so a null argument also ends in the ArgumentException.
        if (!token.IsValid())
        {
            throw new ArgumentException("Expected valid token", nameof(token));
        }

        _tokenStorage.Token = token;
        return token;
    }


    public async Task<Token> ExchangeAuthorizationCodeAsync(string authCode)
    {
        // Storage is only replaced on success; any failure is logged and becomes an
        // UnauthorizedException with the exchange error code.
        try
        {
            var token = await _tokenService.ExchangeAuthorizationCodeAsync(authCode);
            _tokenStorage.Token = token;
            return token;
        }
        catch(Exception ex)
        {
            _logger.LogError(ex, "Failed to exchange the authorization code.");
            throw new UnauthorizedException(InternalErrorCodes.TokenExchangeAuthorizationCodeError, "Invalid response", null);   
        }
    }

    public async Task RevokeToken()
    {
        // Failures are logged and swallowed, and the stored token is left in place.
        try
        {
            await _tokenService.RevokeToken(_tokenStorage.Token);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to revoke token.");
        }
    }
}
