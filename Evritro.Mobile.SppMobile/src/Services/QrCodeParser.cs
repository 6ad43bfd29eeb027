/*
 * Turns a scanned registration string of pipe-separated version, token and optional server URL
 * into a RegistrationCode. Validation failures return a code that carries only an error message
 * rather than throwing. Version 4 tokens are base64-decoded, byte-reversed and XOR-ed with a fixed
 * mask before use, and a version 4 string must carry a URL. Versions 1 and 2 keep the token as
 * scanned and rewrite an optional URL.
 */
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.Models;
using System;
using System.Linq;
using System.Text;

namespace Evritro.Mobile.SppMobile.Services
{
    public class QrCodeParser : IQrCodeParser
    {
        private const int VersionIndex = 0;
        private const int TokenIndex = 1;
        private const int ServerUrlIndex = 2;
        /// <summary>
        /// Only these versions parse; any other number, including 3, is rejected.
        /// </summary>
        private static readonly int[] AllowedQrCodeVersions = {1, 2, 4};

        private static readonly byte[] MobilePrivateXorMask = Convert.FromBase64String(
            "UmVwbGFjZVdpdGhYb3JNYXNr"
        );

        public RegistrationCode Parse(string codeString)
        {
            codeString = codeString?.Trim();

            if (string.IsNullOrEmpty(codeString))
            {
                return ErrorQrCode("Empty QrCode not supported.");
            }

            // Blank segments are dropped before indexing, so 1||abc yields the two segments 1 and
            // abc, and indexes shift past empty slots.
            var qrCodeSegments = codeString.Split('|')
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(x => x.Trim())
                .ToArray();


            // A bare version with no token, such as 2 on its own, is rejected here.
            if (qrCodeSegments.Length < 2)
            {
                return ErrorQrCode($"QrCode not supported, missing segments; [{codeString}]");
            }

            // we know there are at least 2 items

            if (!int.TryParse(qrCodeSegments[VersionIndex], out var qrCodeVersion)
                || !AllowedQrCodeVersions.Contains(qrCodeVersion))
            {
                return ErrorQrCode($"QrCode version not supported; [{codeString}]");
            }

            var qrCodeString = qrCodeSegments[TokenIndex];

            if (string.IsNullOrEmpty(qrCodeString))
            {
                return ErrorQrCode($"QrCode not supported, empty code segment; [{codeString}]");
            }

            if (qrCodeVersion == 4)
            {
                if (qrCodeSegments.Length <= ServerUrlIndex)
                {
                    return ErrorQrCode("V4 QR Codes must contain a Uri.");
                }

                // On success the decoded token replaces qrCodeString; on failure the out value is
                // null, but the method returns before using it.
                if (!TryDeobfuscateToken(qrCodeString, out qrCodeString))
                {
                    return ErrorQrCode("V4 QR Codes must contain a valid token.");
                }
            }

            var registrationCode = new RegistrationCode
            {
                IsValid = true,
                Version = qrCodeVersion,
                Token = qrCodeString,
                ErrorMessage = null
            };

            if (qrCodeVersion == 4)
            {
                // Version 4 keeps the URL exactly as scanned, with no dash handling, no trimming
                // and no ValidateSsl assignment.
                registrationCode.ServerUrl = qrCodeSegments[ServerUrlIndex];
                return registrationCode;
            }

            if (qrCodeSegments.Length > ServerUrlIndex)
            {
                var serverUrl = qrCodeSegments[ServerUrlIndex];
                // A leading dash turns off SSL validation: a segment like -X/ becomes X with
                // ValidateSsl false, and a version 1 code then gets
                // /SecurePullPrintMobileDataService appended.
                var ignoreSslValidation = serverUrl.StartsWith("-");
                serverUrl = serverUrl.TrimStart('-').TrimEnd('/');

                if (qrCodeVersion == 1)
                {
                    serverUrl += "/SecurePullPrintMobileDataService";
                }

                registrationCode.ServerUrl = serverUrl;
                registrationCode.ValidateSsl = !ignoreSslValidation;
            }

            return registrationCode;
        }

        private static bool TryDeobfuscateToken(string obfuscatedToken, out string token)
        {
            try
            {
                // unmask
                var unmasked = Xor(
                    Convert.FromBase64String(obfuscatedToken)
                           .Reverse()
                           .ToArray(),
                    MobilePrivateXorMask
                );

                // Invalid base64, or a token longer than the mask, lands in the catch and makes
                // this return false.
                token = Encoding.UTF8.GetString(unmasked, 0, unmasked.Length);
                return true;
            }
            catch
            {
                token = null;
                return false;
            }
        }

        private static byte[] Xor(byte[] bytes, byte[] mask)
        {
            // Each byte is XOR-ed with the mask byte at the same index, so the input can be at
            // most the mask's length, and a longer input throws here.
            if (bytes.Length > mask.Length)
            {
                throw new ArgumentException($"{nameof(bytes)} cannot be longer than {nameof(mask)} ({mask.Length} bytes)");
            }

            var resultBytes = new byte[bytes.Length];
            for (int i = 0; i < resultBytes.Length; i++)
            {
                resultBytes[i] = bytes[i];
                resultBytes[i] ^= mask[i];
            }

            return resultBytes;
        }
        
        private static RegistrationCode ErrorQrCode(string message)
        {
            // Only ErrorMessage is set; IsValid is left unset, unlike the success path, which sets
            // it to true.
            return new RegistrationCode { ErrorMessage = message };
        }
    }
}
