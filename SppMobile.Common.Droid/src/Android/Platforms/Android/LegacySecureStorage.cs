/*
 * Reads and wipes values left in an older secure-storage layout. There, each value is a Base64
 * string in a Preferences file named by Alias, decrypted by an AndroidKeyStore opened with the
 * same alias.
 */
using System;
using System.Threading.Tasks;
using Java.Security;
using KeyPair = Java.Security.KeyPair;
using AISettings = Android.Security.Keystore.KeyGenParameterSpec;

namespace SppMobile.Common.Android.Platforms.Android;

public class LegacySecureStorage
{
    /// <summary>
    /// The package name plus a fixed suffix names both the preferences file and the key store
    /// entry.
    /// </summary>
    internal static readonly string Alias = $"{AppInfo.PackageName}.xamarinessentials";

    public static Task<string> GetAsync(string key)
    {
        if (string.IsNullOrWhiteSpace(key))
            throw new ArgumentNullException(nameof(key));

        var result = string.Empty;
        var clock = new object();

        // A key with no stored value returns an empty string, not null.
        var encData = Preferences.Get(key, null, Alias);

        if (!string.IsNullOrEmpty(encData))
        {
            var encDataBytes = Convert.FromBase64String(encData);

            lock (clock)
            {
                var store = new AndroidKeyStore(Platform.AppContext, Alias, false);
                result = store.Decrypt(encDataBytes);
            }
        }

        return Task.FromResult(result);
    }

    public static bool Remove(string key)
    {
        Preferences.Remove(key, Alias);
        return true;
    }

    public static void RemoveAll()
    {
        Preferences.Clear(LegacySecureStorage.Alias);
    }
}
