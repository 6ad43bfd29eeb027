/*
 * Decrypts base64 ciphertext with AES into a UTF-8 string, using the base64 site key as the key
 * and the customer GUID's 16 bytes as the IV.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Evritro.Mobile.SppMobile.Services
{
    public static class AesOperation
    {
        public static string Decrypt(string siteKey, string customerId, string base64CipherText)
        {
            var decryptBytes = TransformData(Convert.FromBase64String(base64CipherText), Convert.FromBase64String(siteKey), new Guid(customerId).ToByteArray());

            return Encoding.UTF8.GetString(decryptBytes);
        }

        private static byte[] TransformData(byte[] data, byte[] key, byte[] iv)
        {
            // The provider's default mode and padding apply, and a key that is not 16, 24 or 32
            // bytes long makes the Key setter throw.
            using (var p = new AesCryptoServiceProvider { Key = key, IV = iv })
            {
                using (var ct = p.CreateDecryptor())
                {
                    return ct.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
    }
}
