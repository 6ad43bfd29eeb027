using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Evritro.BillingAccounts.Models;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.Model;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models;

namespace Evritro.Mobile.SppMobile.Tests
{
    /// <summary>
    /// Plain settings bag: every property keeps whatever a test assigns. SetDefaultUserAgent
    /// discards its argument.
    /// </summary>
    internal class FakeServerSettings : IServerSettings
    {
        public bool ValidateSsl { get; set; }
        public string Server { get; set; }
        public string CloudEnvironment { get; set; }
        public string CustomerId { get; set; }
        public string SitePassword { get; set; }
        public string SiteKey { get; set; }
        public string ThemeName { get; set; }
        public DateTime LastUpdated { get; set; }
        public string iOSPrinterUrl { get; set; }
        public string AndroidPrinterUrl { get; set; }
        public string Username { get; set; }
        public void SetDefaultUserAgent(string userAgent) { }
        public bool MobileSubmissionEnabled { get; set; }
        public string AppCode { get; set; }
        public string PrinterName { get; set; }
        public bool PinCodeEnabled { get; set; }
        public bool ManualiOSProfileDownloadEnabled { get; set; }
        public string PrivacyConfirmVersion { get; set; }
        public bool BillingAccountEnabled { get; set; }
    }

    /// <summary>
    /// Keeps one token in memory. A token counts as valid only by being present, so HasValidToken
    /// turns true after SaveToken or a code exchange and stays true until a null token is saved.
    /// </summary>
    internal class FakeTokenProvider : ITokenProvider
    {
        public Token Saved { get; private set; }
        public string ExchangedCode { get; private set; }
        public bool HasValidToken() => Saved != null;
        /// <summary>
        /// forceRefresh is ignored, and before any save this yields a null token.
        /// </summary>
        public Task<Token> GetTokenAsync(bool forceRefresh = false) => Task.FromResult(Saved);
        public Token SaveToken(Token token) => Saved = token;
        public Task<Token> ExchangeAuthorizationCodeAsync(string authCode)
        {
            ExchangedCode = authCode;
            // The exchange also saves its result, so a later GetTokenAsync returns the token with
            // AccessToken "exchanged". ExchangedCode shows which code was passed in.
            return Task.FromResult(Saved = new Token { AccessToken = "exchanged" });
        }
        public Task RevokeToken() => Task.CompletedTask;
    }

    internal class FakeRegistrationApi : IMobileRegistrationApi
    {
        public string Token { get; private set; }
        /// <summary>
        /// Records the token it was called with and always answers with the same fixed code and
        /// site values, so a test can compare later state against these literals.
        /// </summary>
        public Task<MobileRegistrationResponse> RegisterAsync(string token, string serverUrl)
        {
            Token = token;
            return Task.FromResult(new MobileRegistrationResponse
            {
                AuthorizationCode = "auth-code",
                CustomerId = "customer-1",
                SiteKey = "site-key",
                SitePassword = "site-password"
            });
        }
    }

    internal class FakeCustomerSettingsService : ICustomerSettingsService
    {
        /// <summary>
        /// Counts every call to UpdateSettingsAsync, whether or not forceUpdate is set.
        /// </summary>
        public int Updates { get; private set; }
        public ThemeResponse GetCachedTheme() => null;
        public Task UpdateSettingsAsync(bool forceUpdate = false) { Updates++; return Task.CompletedTask; }
        public Task UpdateIppSettingsAsync() => Task.CompletedTask;
    }

    /// <summary>
    /// Returns the key itself, so assertions can name resource keys instead of translated text. The
    /// error-code overload appends the enum's numeric value: key "Err" with a code whose value is 3
    /// gives "Err:3".
    /// </summary>
    internal class KeyLocalizer : ILocalize
    {
        public string GetString(string key) => key;
        public string GetString(string key, InternalErrorCodes errorCode) => $"{key}:{(int)errorCode}";
        public CultureInfo GetCurrentCultureInfo() => CultureInfo.InvariantCulture;
        public void SetLocale(CultureInfo ci) { }
    }

    /// <summary>
    /// Collects the message text of both alert overloads in call order. The confirm overload always
    /// answers true, and the action sheet always picks its cancel label.
    /// </summary>
    internal class FakeDialogService : IDialogService
    {
        public List<string> Messages { get; } = new List<string>();
        public Task DisplayAlert(string title, string message, string cancel) { Messages.Add(message); return Task.CompletedTask; }
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) { Messages.Add(message); return Task.FromResult(true); }
        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons) => Task.FromResult(cancel);
    }

    /// <summary>
    /// Job queue of one release: each status poll answers with the next of the given states.
    /// </summary>
    internal class FakeMobileDataService : IMobileDataService
    {
        /// <summary>
        /// States served by ReleaseAllJobsStatusAsync in the order given to the constructor; each
        /// poll removes one.
        /// </summary>
        private readonly Queue<SecureJobReleaseStatusEnum> _states;

        public FakeMobileDataService(params SecureJobReleaseStatusEnum[] states)
        {
            // With states A, B, the first poll reports A and the second B. A third poll throws
            // InvalidOperationException from the empty queue, so a test that polls more often than
            // expected fails.
            _states = new Queue<SecureJobReleaseStatusEnum>(states);
        }

        public ReleaseJobsRequest ReleaseRequest { get; private set; }
        public int StatusPolls { get; private set; }
        public int JobFetches { get; private set; }

        public Task<List<JobItem>> GetJobsAsync(bool? includeRejectedJobs = null)
        {
            JobFetches++;
            // Counts each fetch but always returns an empty list.
            return Task.FromResult(new List<JobItem>());
        }

        public Task<JobRelease> ReleaseJobsAsync(ReleaseJobsRequest request)
        {
            ReleaseRequest = request;
            // Each release gets a fresh Guid and no job entries. The status call echoes whatever
            // id it is given.
            return Task.FromResult(new JobRelease { Id = Guid.NewGuid(), Jobs = new List<JobReleaseEntry>() });
        }

        public Task<SecureJobReleaseStatus> ReleaseAllJobsStatusAsync(Guid releaseId)
        {
            StatusPolls++;
            // Apart from Status, every poll answers the same way, whatever the state: a total of 1
            // and the user message "Printer offline".
            return Task.FromResult(new SecureJobReleaseStatus
            {
                Id = releaseId,
                Status = _states.Dequeue(),
                Progress = new SecureJobReleaseProgress { Total = 1 },
                ErrorMessage = new SecureJobReleaseMessage { UserMessage = "Printer offline" }
            });
        }

        public Task SentEventSink(EventSinks events) => Task.CompletedTask;

        /// <summary>
        /// These members throw, so a call to any of them from the code under test fails the test.
        /// </summary>
        public Task<int> GetJobCountAsync(bool? includeRejectedJobs) => throw new NotImplementedException();
        public Task<JobRelease> ReleaseAllJobsAsync(string device) => throw new NotImplementedException();
        public Task<CustomerSettingsResponse> GetCustomerSettingsAsync() => throw new NotImplementedException();
        public Task<ThemeResponse> GetThemeAsync(string theme) => throw new NotImplementedException();
        public Task DeleteJobs(IEnumerable<JobItem> jobs) => throw new NotImplementedException();
        public Task<bool> ServiceConnectionCheck() => throw new NotImplementedException();
        public Task<AccountsResponse> GetAccountsAsync() => throw new NotImplementedException();
        // The service's answer when the server did not take the change.
        public Task<Account> SetActiveAccountsAsync(ChangeActiveAccountRequest request) => Task.FromResult<Account>(null);
        public Task<ChangeAccountResponse> ChangeJobAccountAsync(ChangeAccountRequest request) => throw new NotImplementedException();
        public Task AddUserDeviceInfoAsync(UserDeviceInfo userDeviceInfo) => throw new NotImplementedException();
        public Task RemoveUserDeviceInfoAsync(UserDeviceInfo userDeviceInfo) => throw new NotImplementedException();
        public Task UpdateUserDeviceInfoAsync(UserDeviceInfo userDeviceInfo) => throw new NotImplementedException();
    }
}
