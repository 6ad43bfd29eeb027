/*
 * Tests RegistrationService.RegisterAsync with recording doubles held in fields and read back
 * after each call. Version 1 stores the scanned token directly. Version 4 registers through the
 * API and exchanges the code it returns. Version 10 relies on a token that is already stored. Any
 * other valid version returns false. A code that is not valid throws.
 */
using System.Threading.Tasks;
using Evritro.Mobile.SppMobile.Models;
using Evritro.Mobile.SppMobile.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace Evritro.Mobile.SppMobile.Tests
{
    public class RegistrationServiceTests
    {
        private readonly FakeTokenProvider _tokens = new FakeTokenProvider();
        private readonly FakeServerSettings _settings = new FakeServerSettings();
        private readonly FakeRegistrationApi _api = new FakeRegistrationApi();
        private readonly FakeCustomerSettingsService _customerSettings = new FakeCustomerSettingsService();
        private readonly RegistrationService _service;

        public RegistrationServiceTests()
        {
            // xUnit makes a new instance of this class for each test, so every recorder starts
            // empty.
            _service = new RegistrationService(NullLogger<RegistrationService>.Instance, _tokens, _settings, _api, null, _customerSettings);
        }

        /// <summary>
        /// Every code is valid and carries "qr-token"; only the version and the server URL differ
        /// between tests.
        /// </summary>
        private static RegistrationCode Code(int version, string serverUrl) =>
            new RegistrationCode { IsValid = true, Version = version, Token = "qr-token", ServerUrl = serverUrl, ValidateSsl = true };

        [Fact]
        public async Task Version1_StoresTheScannedTokenAsAccessToken()
        {
            // The server kept in settings is the scheme, host and port, without the data service
            // path that the parser added.
            Assert.True(await _service.RegisterAsync(Code(1, "https://print.example:8443/SecurePullPrintMobileDataService")));

            Assert.Equal("qr-token", _tokens.Saved.AccessToken);
            Assert.True(_service.IsRegistered);
            Assert.Equal("https://print.example:8443", _settings.Server);
            Assert.Equal(1, _customerSettings.Updates);
        }

        [Fact]
        public async Task Version4_RegistersExchangesTheCodeAndKeepsTheSite()
        {
            // The API receives the scanned token. The exchanged code, the customer id and the site
            // key are taken from FakeRegistrationApi's answer.
            Assert.True(await _service.RegisterAsync(Code(4, "https://api.print.example/register")));

            Assert.Equal("qr-token", _api.Token);
            Assert.Equal("auth-code", _tokens.ExchangedCode);
            Assert.Equal("customer-1", _settings.CustomerId);
            Assert.Equal("site-key", _settings.SiteKey);
        }

        [Fact]
        public async Task EmailSignIn_SucceedsWithTheTokenItAlreadyStored()
        {
            // Version 10 saves no token and calls no API, yet it still refreshes customer settings
            // once.
            Assert.True(await _service.RegisterAsync(Code(10, "https://api.print.example")));

            Assert.Null(_tokens.Saved);
            Assert.Null(_api.Token);
            Assert.Equal(1, _customerSettings.Updates);
        }

        [Fact]
        public async Task UnhandledVersion_Fails()
        {
            // Version 2 returns false rather than throwing, and customer settings are not
            // refreshed.
            Assert.False(await _service.RegisterAsync(Code(2, "https://print.example")));
            Assert.Equal(0, _customerSettings.Updates);
        }

        [Fact]
        public async Task InvalidCode_Throws()
        {
            // A RegistrationCode with no fields set fails with an exception instead of returning
            // false.
            await Assert.ThrowsAsync<InvalidRegistrationCodeException>(() => _service.RegisterAsync(new RegistrationCode()));
        }
    }
}
