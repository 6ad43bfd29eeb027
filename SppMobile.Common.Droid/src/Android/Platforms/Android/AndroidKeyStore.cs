using System.Text;
using Android.Content;
using Android.Runtime;
using Java.Security;
using Javax.Crypto;
using Javax.Crypto.Spec;

namespace SppMobile.Common.Android.Platforms.Android;

/// <summary>
/// The key store helper of Xamarin.Essentials' secure storage, as far as reading its values goes.
/// A value is AES/GCM encrypted with the symmetric key kept under the alias in the Android key
/// store, with the 12-byte initialization vector in front of the cipher text.
/// </summary>
class AndroidKeyStore
{
    private const string AndroidKeyStoreName = "AndroidKeyStore"; // this is an Android const value
    private const string CipherTransformationSymmetric = "AES/GCM/NoPadding";
    private const int InitializationVectorLen = 12; // Android supports an IV of 12 for AES/GCM
    private const int TagLengthBits = 128;

    private readonly string _alias;
    private readonly KeyStore _keyStore;

    /// <summary>
    /// Only the symmetric key is read (Android 6 and later); the RSA-wrapped key that older
    /// Android versions or alwaysUseAsymmetricKeyStorage used is not.
    /// </summary>
    internal AndroidKeyStore(Context context, string keystoreAlias, bool alwaysUseAsymmetricKeyStorage)
    {
        _alias = keystoreAlias;

        _keyStore = KeyStore.GetInstance(AndroidKeyStoreName);
        _keyStore.Load(null);
    }

    /// <summary>
    /// Returns null for data shorter than the initialization vector. A missing key or data that
    /// was not encrypted with it throws.
    /// </summary>
    internal string Decrypt(byte[] data)
    {
        if (data.Length < InitializationVectorLen)
            return null;

        var key = _keyStore.GetKey(_alias, null).JavaCast<ISecretKey>();

        // The IV is the first 12 bytes of the encrypted data.
        var iv = new byte[InitializationVectorLen];
        Buffer.BlockCopy(data, 0, iv, 0, InitializationVectorLen);

        var cipher = Cipher.GetInstance(CipherTransformationSymmetric);
        cipher.Init(CipherMode.DecryptMode, key, new GCMParameterSpec(TagLengthBits, iv));

        // Decrypt starting after the IV.
        var decryptedData = cipher.DoFinal(data, InitializationVectorLen, data.Length - InitializationVectorLen);

        return Encoding.UTF8.GetString(decryptedData);
    }
}
