/*
 * Tests QrCodeParser.Parse on pipe-separated codes of the form version|token|url. A version-1 code
 * gets a data service path added to its URL and an SSL flag. A version-4 code has its token
 * unmasked. Unusable text comes back invalid with an error message.
 */
using System;
using System.Linq;
using System.Text;
using Evritro.Mobile.SppMobile.Services;

namespace Evritro.Mobile.SppMobile.Tests
{
    public class QrCodeParserTests
    {
        private readonly QrCodeParser _parser = new QrCodeParser();

        [Fact]
        public void Version1_AddsTheDataServicePathAndReadsTheSslFlag()
        {
            // The "-" before the URL is dropped from ServerUrl and turns ValidateSsl off. The
            // service path is appended after the URL's trailing slash without doubling it.
            var code = _parser.Parse("1|abc123|-https://print.example:8443/");

            Assert.True(code.IsValid);
            Assert.Equal(1, code.Version);
            Assert.Equal("abc123", code.Token);
            Assert.Equal("https://print.example:8443/SecurePullPrintMobileDataService", code.ServerUrl);
            Assert.False(code.ValidateSsl);
        }

        [Fact]
        public void Version4_UnmasksTheTokenAndKeepsTheUri()
        {
            // The v4 token is XOR-masked, reversed and base64 encoded.
            var mask = Convert.FromBase64String("UmVwbGFjZVdpdGhYb3JNYXNr");
            var token = Encoding.UTF8.GetBytes("reg-token-42");
            // Each token byte is XORed with the mask byte at the same index, and then the whole
            // array is reversed. mask[i] throws if the token is longer than the mask.
            var masked = token.Select((b, i) => (byte)(b ^ mask[i])).Reverse().ToArray();

            var code = _parser.Parse($"4|{Convert.ToBase64String(masked)}|https://api.print.example/register");

            Assert.True(code.IsValid);
            Assert.Equal("reg-token-42", code.Token);
            Assert.Equal("https://api.print.example/register", code.ServerUrl);
        }

        /// <summary>
        /// There are three ways to fail: a version with no handling, a code with nothing after the
        /// version, and a version-4 token that is not base64.
        /// </summary>
        [Theory]
        [InlineData("3|abc|https://print.example")]
        [InlineData("1|")]
        [InlineData("4|not base64!|https://print.example")]
        public void UnusableCodes_AreInvalid(string text)
        {
            var code = _parser.Parse(text);

            Assert.False(code.IsValid);
            Assert.NotNull(code.ErrorMessage);
        }
    }
}
