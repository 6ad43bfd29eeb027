/*
 * Migrate first asks RequiredSecureMigration whether work remains. It then copies each key through
 * the private Migrate helper and builds a Token from the copied token entries for ITokenStorage.
 * Only after that does it clear the legacy store and set the flag. Any exception is logged and
 * swallowed, so startup goes on. If it fails before the flag is set, a later call tries again
 * while a legacy access token remains.
 */
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mobile.ServiceProxy.Services;
using System;
using System.Globalization;
using ISecureStorage = Evritro.Mobile.Forms.Core.Interfaces.ISecureStorage;

namespace SppMobile.Common.Android.Platforms.Android;

/// <summary>
/// Copies legacy values into ISecureStorage once. It then clears the legacy store and sets
/// BypassStoreMigration so later runs skip it.
/// </summary>
public class SecureStoreMigration : ISecureStorageMigration
{
    /// <summary>
    /// Destination for copied values; also used to read them back.
    /// </summary>
    private ISecureStorage _mobileSecureStorage;
    /// <summary>
    /// Receives the rebuilt Token.
    /// </summary>
    private ITokenStorage _tokenStorage;

    public SecureStoreMigration(ISecureStorage mobileSecureStorage, ITokenStorage tokenStorage)
    {
        _mobileSecureStorage = mobileSecureStorage;
        _tokenStorage = tokenStorage;
    }

    public void Migrate()
    {
        try
        {
            if (!RequiredSecureMigration())
                return;

            // Each key is copied on its own. A key that fails logs a message and returns null
            // without stopping the rest.
            Migrate(ServerSettings.ServerKey);
            Migrate(ServerSettings.CloudEnvironmentKey);
            Migrate(ServerSettings.ValidateSslKey);
            Migrate(ServerSettings.CustomerIdKey);
            Migrate(ServerSettings.SitePasswordKey);
            Migrate(ServerSettings.SiteKeyKey);
            Migrate(ServerSettings.ThemeNameKey);
            Migrate(ServerSettings.MobileSubmissionEnableKey);
            Migrate(ServerSettings.LastUpdatedKey);
            Migrate(ServerSettings.PinCodeEnabledKey);
            Migrate(ServerSettings.BillingAccountEnabledKey);
            Migrate(ServerSettings.useMDM);
            Migrate(ServerSettings.iOSPrinterUrlKey);
            Migrate(ServerSettings.AndroidPrinterUrlKey);
            Migrate(ServerSettings.UsernameKey);
            Migrate(ServerSettings.AppCodeKey);
            Migrate(ServerSettings.PrinterNameKey);
            Migrate(ServerSettings.PrivacyConfirmVersionKey);

            Migrate("minimum_registration_version");
            Migrate("1.0.71");

            // These values are read back from the new storage, so the Token matches what was
            // actually stored.
            var idToken = Migrate("id_token");
            var accessToken = Migrate("access_token");
            var refreshToken = Migrate("refresh_token");
            var tokenType = Migrate("token_type");
            var expiresIn = Migrate("expires_in");
            var issuedAt = Migrate(TokenStorage.IssuedAtKey);

            // RefreshToken falls back to an empty string. The other fields may stay null.
            var token = new Token
            {
                IdToken = idToken,
                AccessToken = accessToken,
                RefreshToken = refreshToken ?? string.Empty,
                TokenType = tokenType
            };

            // For example, "3600" sets ExpiresIn to 3600. A missing or non-integer value leaves
            // the default.
            if (int.TryParse(expiresIn, out var intValue))
                token.ExpiresIn = intValue;

            // IssuedAt must be in round-trip ("O") form. AdjustToUniversal converts a value with
            // an offset to UTC. Anything unparsable leaves the default.
            if (
                DateTime.TryParseExact(issuedAt, "O", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal,
                    out var value))
                token.IssuedAt = value;

            // The token is stored even when every copied field is null.
            _tokenStorage.Token = token;

            // The flag is set only after the clear succeeds. A failed clear is rethrown to the
            // outer catch and leaves the flag unset, so the migration runs again next time.
            try
            {
                LegacySecureStorage.RemoveAll();
                Preferences.Set("BypassStoreMigration", "True");
            }
            catch (Exception e)
            {
                global::Android.Util.Log.Error("SecureStoreMigration","Fail to remove old secure store" + e.Message);
                Console.WriteLine("fail to remove Secure Strogage:All");
                throw;
            }
        }
        catch (Exception e)
        {
            global::Android.Util.Log.Error("SecureStoreMigration", "Fail to migrate old secure store" + e.Message);
            Console.WriteLine("Fail to migrate old secure store");
        }
    }

    public string GetProperty(string key)
    {
        return _mobileSecureStorage.GetProperty(key);
    }

    /// <summary>
    /// Writes the legacy value, empty if absent, and returns what the new storage then holds. Any
    /// exception returns null.
    /// </summary>
    private string Migrate(string key)
    {
        try
        {
            // GetAsync returns an already-completed Task, so Result does not block here.
            var value = LegacySecureStorage.GetAsync(key).Result;
            _mobileSecureStorage.SetProperty(key, value, false);
            return _mobileSecureStorage.GetProperty(key);
        }
        catch
        {
            Console.WriteLine("Secure Strogage migration fail for key:" + key);
        }

        return null;
    }
    
    /// <summary>
    /// Returns true only when no bypass flag exists and the legacy store holds an access token.
    /// When no token is found, it sets the flag so later launches skip the check. An exception
    /// returns false without setting the flag.
    /// </summary>
    bool RequiredSecureMigration()
    {
        try
        {
            var byPassMigration = Preferences.Get("BypassStoreMigration", null);
            global::Android.Util.Log.Debug("SecureStoreMigration", "BypassStoreMigration: " + byPassMigration);
            if(!byPassMigration.IsNullOrEmpty())
                return false;
            
            if (!LegacySecureStorage.GetAsync("access_token").Result.IsNullOrEmpty())
                return true;

            Preferences.Set("BypassStoreMigration", "True");
            return false;
        }
        catch
        {
            Console.WriteLine("Secure Strogage migration fail for key:access_token");
        }
        return false;
    }

}
