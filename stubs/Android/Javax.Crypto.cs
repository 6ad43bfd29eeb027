// Stands in for the Android host: the Android key store (java.security.KeyStore of type
// "AndroidKeyStore") and the AES/GCM cipher of javax.crypto in Mono.Android, as far as reading a
// value that Xamarin.Essentials' secure storage encrypted. The device's key store keeps each secret
// key as a file of its raw bytes (16, 24 or 32) under <app data folder>/AndroidKeyStore/<alias>;
// the cipher does its work with .NET's AesGcm.
using System;
using System.IO;
using System.Security.Cryptography;
using Android.Runtime;
using Java.Security.Spec;
using Microsoft.Maui.Storage;

namespace Java.Security
{
    public interface IKey : IJavaObject
    {
    }

    public class GeneralSecurityException : Java.Lang.Exception
    {
        public GeneralSecurityException(string message) : base(message)
        {
        }

        public GeneralSecurityException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }

    public class InvalidKeyException : GeneralSecurityException
    {
        public InvalidKeyException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The device's key store ("AndroidKeyStore", the only type there is here). It holds secret keys.
    /// </summary>
    public class KeyStore : Java.Lang.Object
    {
        private const string AndroidKeyStore = "AndroidKeyStore";

        private KeyStore()
        {
        }

        public interface ILoadStoreParameter : IJavaObject
        {
        }

        public static KeyStore GetInstance(string type)
        {
            return new KeyStore();
        }

        public void Load(ILoadStoreParameter param)
        {
        }

        /// <summary>
        /// The key under the alias, or null when there is none.
        /// </summary>
        public IKey GetKey(string alias, char[] password)
        {
            var path = Path.Combine(FileSystem.AppDataDirectory, AndroidKeyStore, alias);
            return File.Exists(path) ? new Javax.Crypto.SecretKey(File.ReadAllBytes(path)) : null;
        }
    }
}

namespace Java.Security.Spec
{
    public interface IAlgorithmParameterSpec : IJavaObject
    {
    }
}

namespace Javax.Crypto
{
    public interface ISecretKey : Java.Security.IKey
    {
    }

    /// <summary>
    /// A secret key of the device's key store. Its bytes never leave the stand-in.
    /// </summary>
    internal sealed class SecretKey : Java.Lang.Object, ISecretKey
    {
        public SecretKey(byte[] encoded)
        {
            Encoded = encoded;
        }

        public byte[] Encoded { get; }
    }

    public class AEADBadTagException : Java.Security.GeneralSecurityException
    {
        public AEADBadTagException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }

    public enum CipherMode
    {
        DecryptMode = 2,
    }

    /// <summary>
    /// An "AES/GCM/NoPadding" cipher (the only transformation there is here), initialized for
    /// decryption.
    /// </summary>
    public class Cipher : Java.Lang.Object
    {
        private SecretKey _key;
        private Spec.GCMParameterSpec _spec;

        private Cipher()
        {
        }

        public static Cipher GetInstance(string transformation)
        {
            return new Cipher();
        }

        public void Init(CipherMode opmode, Java.Security.IKey key, IAlgorithmParameterSpec @params)
        {
            _key = key as SecretKey ?? throw new Java.Security.InvalidKeyException("No AES key");
            _spec = (Spec.GCMParameterSpec)@params;
        }

        /// <summary>
        /// Decrypts input[inputOffset..inputOffset+inputLen]: the cipher text followed by the tag.
        /// Throws AEADBadTagException when the tag does not match.
        /// </summary>
        public byte[] DoFinal(byte[] input, int inputOffset, int inputLen)
        {
            var tagLength = _spec.TLen / 8;
            if (inputLen < tagLength)
            {
                throw new AEADBadTagException("Input too short", null);
            }

            var cipherText = new ReadOnlySpan<byte>(input, inputOffset, inputLen - tagLength);
            var tag = new ReadOnlySpan<byte>(input, inputOffset + inputLen - tagLength, tagLength);
            var plainText = new byte[cipherText.Length];
            try
            {
                using var aes = new System.Security.Cryptography.AesGcm(_key.Encoded, tagLength);
                aes.Decrypt(_spec.GetIV(), cipherText, tag, plainText);
            }
            catch (CryptographicException ex)
            {
                throw new AEADBadTagException("mac check in GCM failed", ex);
            }

            return plainText;
        }
    }
}

namespace Javax.Crypto.Spec
{
    public class GCMParameterSpec : Java.Lang.Object, IAlgorithmParameterSpec
    {
        private readonly byte[] _iv;

        public GCMParameterSpec(int tLen, byte[] src)
        {
            TLen = tLen;
            _iv = (byte[])src.Clone();
        }

        public int TLen { get; }

        public byte[] GetIV()
        {
            return (byte[])_iv.Clone();
        }
    }
}
