// Stand-in for the vendor cloud's identity service: the token endpoint (registration code exchange
// and refresh), revocation, the application password (PIN) calls, and a plain OpenID Connect
// sign-in (discovery, keys, authorize, userinfo) that signs in the user its login_hint names, if
// the customer has that user (one the registration desk issued codes for, or a PC printed for).
// Paths are those the app builds: {login host}/{customerId or common}/connect/..., and
// {identity host}/{customerId or common}/users/application-passwords/mobile.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace Cloud.Stub;

public static class IdentityEndpoints
{
    private const string KeyId = "cloud-stub";

    public static void MapIdentity(this WebApplication app, CloudState state)
    {
        app.MapGet("/{tenant}/.well-known/openid-configuration", (HttpContext context, string tenant) =>
        {
            var issuer = Issuer(context, tenant);
            return Results.Json(new Dictionary<string, object>
            {
                ["issuer"] = issuer,
                ["authorization_endpoint"] = issuer + "/connect/authorize",
                ["token_endpoint"] = issuer + "/connect/token",
                ["userinfo_endpoint"] = issuer + "/connect/userinfo",
                ["revocation_endpoint"] = issuer + "/connect/revocation",
                ["jwks_uri"] = issuer + "/.well-known/jwks",
                ["response_types_supported"] = new[] { "code" },
                ["grant_types_supported"] = new[] { "authorization_code", "refresh_token" },
                ["subject_types_supported"] = new[] { "public" },
                ["id_token_signing_alg_values_supported"] = new[] { "RS256" },
                ["code_challenge_methods_supported"] = new[] { "S256" }
            });
        });

        app.MapGet("/{tenant}/.well-known/jwks", () =>
        {
            var key = state.SigningKey.ExportParameters(false);
            return Results.Json(new
            {
                keys = new[]
                {
                    new { kty = "RSA", use = "sig", alg = "RS256", kid = KeyId, n = CloudState.Base64Url(key.Modulus), e = CloudState.Base64Url(key.Exponent) }
                }
            });
        });

        // No sign-in page: the user named by login_hint, when the customer has that user, is
        // signed in and sent back with a code.
        app.MapGet("/{tenant}/connect/authorize", (HttpRequest request) =>
        {
            var query = request.Query;
            string redirectUri = query["redirect_uri"];
            string email = query["login_hint"];
            if (query["response_type"] != "code" || string.IsNullOrEmpty(redirectUri))
            {
                return Results.BadRequest(new { error = "unsupported_response_type" });
            }

            if (string.IsNullOrWhiteSpace(email))
            {
                return Results.BadRequest(new { error = "login_required", error_description = "The stand-in signs in the user named by login_hint." });
            }

            string code;
            lock (state.Sync)
            {
                // Only the customer's users sign in; anyone else gets the sign-in page's error.
                if (state.FindUser(email.Trim()) == null)
                {
                    return Results.Text($"Sign-in failed: there is no account for {email.Trim()}.", statusCode: StatusCodes.Status403Forbidden);
                }

                code = state.IssueAuthorizationCode(new AuthorizationGrant(email.Trim(), DateTime.UtcNow.AddMinutes(5), redirectUri, query["code_challenge"], query["nonce"]));
            }

            var callback = (redirectUri.Contains('?') ? "&" : "?") + "code=" + Uri.EscapeDataString(code);
            if (!string.IsNullOrEmpty(query["state"]))
            {
                callback += "&state=" + Uri.EscapeDataString(query["state"]);
            }

            return Results.Redirect(redirectUri + callback);
        });

        app.MapPost("/{tenant}/connect/token", async (HttpContext context, string tenant) =>
        {
            var form = await context.Request.ReadFormAsync();
            lock (state.Sync)
            {
                string email;
                string nonce = null;
                bool siteKey;
                switch (form["grant_type"].ToString())
                {
                    // The app asks for the custom grant type, but its library sends the standard one.
                    case "authorization_code":
                    case "urn:mps:oauth:grant-type:authorization-code":
                        var grant = state.RedeemAuthorizationCode(form["code"]);
                        if (grant == null
                            || (grant.RedirectUri != null && grant.RedirectUri != form["redirect_uri"])
                            || (grant.CodeChallenge != null && grant.CodeChallenge != CodeChallenge(form["code_verifier"])))
                        {
                            return Results.BadRequest(new { error = "invalid_grant" });
                        }

                        email = grant.Email;
                        nonce = grant.Nonce;
                        siteKey = grant.SiteKey;
                        break;
                    case "refresh_token":
                        siteKey = state.HoldsSiteKey(form["refresh_token"]);
                        email = state.RedeemRefreshToken(form["refresh_token"]);
                        if (email == null)
                        {
                            return Results.BadRequest(new { error = "invalid_grant" });
                        }

                        break;
                    default:
                        return Results.BadRequest(new { error = "unsupported_grant_type" });
                }

                var (accessToken, refreshToken) = state.IssueTokens(email, siteKey);
                return Results.Json(new Dictionary<string, object>
                {
                    ["access_token"] = accessToken,
                    ["refresh_token"] = refreshToken,
                    ["id_token"] = IdToken(state, Issuer(context, tenant), ClientId(context, form), email, nonce),
                    ["token_type"] = "Bearer",
                    ["expires_in"] = state.Options.TokenLifetime
                });
            }
        });

        app.MapPost("/{tenant}/connect/revocation", async (HttpContext context) =>
        {
            var form = await context.Request.ReadFormAsync();
            lock (state.Sync)
            {
                state.Revoke(form["token"]);
            }

            return Results.Ok();
        });

        app.MapMethods("/{tenant}/connect/userinfo", new[] { "GET", "POST" }, (HttpContext context) =>
        {
            lock (state.Sync)
            {
                var user = Authentication.User(context, state);
                return user == null ? Results.Unauthorized() : Results.Json(Claims(state, user.Email));
            }
        });

        app.MapGet("/{tenant}/users/application-passwords/mobile", (HttpContext context) =>
        {
            lock (state.Sync)
            {
                var user = Authentication.User(context, state);
                return user == null ? Results.Unauthorized() : Results.Json(new { username = user.Email, code = user.ApplicationPassword });
            }
        });

        // Creating a password replaces the one the user had.
        app.MapPost("/{tenant}/users/application-passwords/mobile", (HttpContext context) =>
        {
            lock (state.Sync)
            {
                var user = Authentication.User(context, state);
                if (user == null)
                {
                    return Results.Unauthorized();
                }

                user.ApplicationPassword = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
                return Results.Json(new { username = user.Email, code = user.ApplicationPassword });
            }
        });
    }

    private static string Issuer(HttpContext context, string tenant) => $"{context.Request.Scheme}://{context.Request.Host}/{tenant}";

    /// <summary>
    /// The verifier is always hashed with SHA-256 and Base64url-encoded, whatever
    /// code_challenge_method the authorize request sent; PKCE treats a challenge sent without a
    /// method as plain and compares it as it stands, so such a client would get invalid_grant from
    /// this stub.
    /// </summary>
    private static string CodeChallenge(string codeVerifier) => CloudState.Base64Url(SHA256.HashData(Encoding.ASCII.GetBytes(codeVerifier ?? "")));

    /// <summary>
    /// The client names itself in the form or in a Basic header.
    /// </summary>
    private static string ClientId(HttpContext context, IFormCollection form)
    {
        if (!string.IsNullOrEmpty(form["client_id"]))
        {
            return form["client_id"];
        }

        var header = context.Request.Headers.Authorization.ToString();
        if (header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
        {
            var credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            return Uri.UnescapeDataString(credentials.Split(':')[0]);
        }

        return null;
    }

    private static JsonObject Claims(CloudState state, string email) => new()
    {
        ["sub"] = email,
        ["email"] = email,
        ["name"] = email,
        ["urn:mps:claim:customer-id"] = state.CustomerId.ToString()
    };

    /// <summary>
    /// An RS256-signed JWT, verifiable with the key published at jwks_uri.
    /// </summary>
    private static string IdToken(CloudState state, string issuer, string audience, string email, string nonce)
    {
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        var payload = Claims(state, email);
        payload["iss"] = issuer;
        payload["aud"] = audience;
        payload["iat"] = now;
        payload["nbf"] = now;
        payload["exp"] = now + state.Options.TokenLifetime;
        if (nonce != null)
        {
            payload["nonce"] = nonce;
        }

        var header = new JsonObject { ["alg"] = "RS256", ["typ"] = "JWT", ["kid"] = KeyId };
        var signingInput = CloudState.Base64Url(Encoding.UTF8.GetBytes(header.ToJsonString())) + "." + CloudState.Base64Url(Encoding.UTF8.GetBytes(payload.ToJsonString()));
        var signature = state.SigningKey.SignData(Encoding.ASCII.GetBytes(signingInput), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return signingInput + "." + CloudState.Base64Url(signature);
    }
}
