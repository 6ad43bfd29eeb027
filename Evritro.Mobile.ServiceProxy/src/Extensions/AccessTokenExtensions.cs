using System;
using Evritro.Mobile.ServiceProxy.Models;

namespace Evritro.Mobile.ServiceProxy.Extensions;

public static class AccessTokenExtensions
{
    public static bool RequireRefresh(this Token token)
    {
        if (token == null)
        {
            throw new ArgumentException("Token can not be empty");
        }

        // With no lifetime given, the token is treated as living 60 seconds.
        var tokenExpirySeconds  = token.ExpiresIn ?? 60;
        var issueDate = token.IssuedAt;

        // Without a refresh token an early refresh cannot happen, so the token stays usable up to
        // its exact expiry.
        if (string.IsNullOrWhiteSpace(token.RefreshToken))
        {
            return DateTime.UtcNow > issueDate + TimeSpan.FromSeconds(tokenExpirySeconds);
        }

        // we don't want to be able to use the access token near the ending of it's lifetime. 
        var buffer  = 60;
        // The buffer is 5% of the lifetime, but never less than 60 seconds. For 3600 s the buffer
        // is 180 s, so a refresh is due 57 minutes after issue. For 30 s the buffer stays 60 s, so
        // a refresh is due at once.
        if (tokenExpirySeconds > 60)
        {
            buffer = (int)Math.Round(0.05 * tokenExpirySeconds);
        }

        var invalidate = issueDate +
                         TimeSpan.FromSeconds(tokenExpirySeconds);
        return DateTime.UtcNow + TimeSpan.FromSeconds(buffer) >= invalidate;
    }

    public static bool IsValid(this Token token)
    {
        // this isn't going to be perfect, it's a quick check to see if we can/should refresh the access token
        // basically we check this first so we can gloss over refreshing/access if we can
        if (token?.AccessToken == null)
        {
            return false;
        }

        // With no lifetime the token counts as expired, and only a refresh token keeps it valid.
        var expiresInSeconds = token.ExpiresIn ?? 0;

        if (DateTime.UtcNow < token.IssuedAt + TimeSpan.FromSeconds(expiresInSeconds))
        {
            return true;
        }

        // An expired token is still valid here if it can be refreshed.
        return !string.IsNullOrWhiteSpace(token.RefreshToken);
    }
}
