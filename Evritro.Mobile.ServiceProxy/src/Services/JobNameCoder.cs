using System.Security.Cryptography;
using System.Text;
using Evritro.Mobile.ServiceProxy.Exceptions;

namespace Evritro.Mobile.ServiceProxy.Services;

/// <summary>
/// Document names come from the service encrypted with the customer's site key, in the scheme the
/// registration data uses: AES (CBC, PKCS7) with the customer id's bytes as IV, as base64 text of
/// the UTF-8 name.
/// </summary>
public static class JobNameCoder
{
    /// <summary>
    /// Returns the plain document name. A name that does not decrypt with the site key throws
    /// InvalidSiteKeyException when throwOnError is set; otherwise it is returned as sent.
    /// </summary>
    public static string DecryptDocumentName(byte[] siteKey, Guid customerId, string documentName, Guid jobId, bool throwOnError)
    {
        try
        {
            var cipherText = Convert.FromBase64String(documentName);
            using var aes = Aes.Create();
            aes.Key = siteKey;
            aes.IV = customerId.ToByteArray();
            using var decryptor = aes.CreateDecryptor();
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipherText, 0, cipherText.Length));
        }
        catch (Exception ex) when (ex is FormatException or ArgumentException or CryptographicException)
        {
            if (throwOnError)
            {
                throw new InvalidSiteKeyException($"The document name of job {jobId} does not decrypt with the site key.", ex);
            }

            return documentName;
        }
    }
}
