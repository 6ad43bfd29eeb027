/*
 * Wraps the mobile data API for jobs, releases, accounts, themes, devices and telemetry. Each call
 * builds a Flurl request on the base class's DataClient and usually runs it through
 * ExecuteFlurlAsync with an operation-specific error code. Job listings are post-processed: names
 * are decrypted with the site key when one is set, long names are shortened, blank accounts are
 * labelled, and the list is sorted newest first. Print and delete actions also post a telemetry
 * event through SentEventSink, and account calls send the device's local UTC offset in a header.
 */
using Flurl;
using Flurl.Http;
using IdentityModel;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Evritro.Mobile.Forms.Core.Extensions;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models;
using System.Security.Claims;
using Evritro.BillingAccounts.Models;
using Evritro.Mobile.Forms.Core.Model;
using EventSinks = Evritro.Mps.SecurePullPrint.MobileApplication.DataService.EventSinks;
using AccountsResponse = Evritro.Mps.SecurePullPrint.MobileApplication.DataService.AccountsResponse;
using ChangeAccountRequest = Evritro.Mps.SecurePullPrint.MobileApplication.DataService.ChangeAccountRequest;
using ChangeAccountResponse = Evritro.Mps.SecurePullPrint.MobileApplication.DataService.ChangeAccountResponse;
using PagedQueryResponse = Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models.PagedQueryResponse<Evritro.Mobile.ServiceProxy.Models.Job>;

namespace Evritro.Mobile.ServiceProxy.Services
{
    public class MobileDataService : BaseDataService, IMobileDataService
    {
        /// <summary>
        /// Supplies the customer id and site key used for job name decryption and telemetry.
        /// </summary>
        private readonly IServerSettings _serverSettings;
        /// <summary>
        /// Supplies the platform name and version reported in telemetry.
        /// </summary>
        private readonly IApplicationSettings _settings;

        /// <summary>
        /// Name handed to the base constructor together with the HTTP client factory.
        /// </summary>
        public const string ClientName = "MobileDataApiService";

        /// <summary>  
        /// MobileDataService constructor 
        /// </summary>  
        /// <param name="logger">  
        /// ILogger<MobileDataService>
        /// </param> 
        /// <param name="httpClientFactory">  
        /// HttpClientFactory
        /// </param> 
        /// <param name="serverSettings">  
        /// IServerSettings
        /// </param> 
        /// <param name="settings">  
        /// IApplicationSettings
        /// </param>
        public MobileDataService(ILogger<MobileDataService> logger, IHttpClientFactory httpClientFactory,
            IServerSettings serverSettings, IApplicationSettings settings)
            : base(logger, httpClientFactory, ClientName)
        {
            _serverSettings = serverSettings;
            _settings = settings;
        }

        /// <summary>  
        /// GetCustomerSettingsAsync method
        /// Get customer setting from a server
        /// </summary>  
        /// <returns>
        /// CustomerSettingsResponse
        /// </returns> 
        public Task<CustomerSettingsResponse> GetCustomerSettingsAsync()
        {
            Logger.LogDebug("GetCustomerSettingsAsync");
            return ExecuteFlurlAsync<CustomerSettingsResponse>(() => DataClient
                    .Request("customersettings")
                    .GetJsonAsync<CustomerSettingsResponse>(),
                InternalErrorCodes.GetCustomerSettingsError);
        }

        /// <summary>  
        /// GetJobsAsync method
        /// Get jobs from a server
        /// </summary>  
        /// <returns>
        /// List<JobItem>
        /// </returns> 
        public async Task<List<JobItem>> GetJobsAsync(bool? includeRejectedJobs)
        {
            Logger.LogDebug("GetJobsAsync");
            // A null response or null Items both become an empty list, so an empty server result
            // yields an empty job list rather than null.
            var result = (await ExecuteFlurlAsync<PagedQueryResponse>(() => DataClient
                        .Request("jobs")
                        // The SetQueryParam method protects against passing a null parameter value.
                        // Passing a null means use the default value for includeRejectedJobs at the Server.  
                        .SetQueryParam("includeRejectedJobs", includeRejectedJobs, NullValueHandling.Remove)
                        .GetJsonAsync<PagedQueryResponse>(),
                        InternalErrorCodes.GetJobOrScanError))?.Items ??
                new List<Models.Job>();

            var jobList = new List<JobItem>();
            // The customer id must parse as a GUID; otherwise the Guid constructor throws before
            // any job is processed.
            var customerId = new Guid(_serverSettings.CustomerId);

            result?.ForEach(x =>
            {
                // Without a site key, document names are kept as the server sent them, with no
                // decryption or shortening.
                if (!string.IsNullOrWhiteSpace(_serverSettings.SiteKey))
                {
                    // The site key is Base64-decoded again for each job and passed with the
                    // customer id and job identifier to decrypt the name.
                    var documentName = JobNameCoder.DecryptDocumentName(Convert.FromBase64String(_serverSettings.SiteKey),
                            customerId, x.DocumentName, x.Identifier, true);
                    // Names under 150 characters are kept; longer ones are cut to 147 characters
                    // plus "...", so a 200-character name becomes exactly 150 characters.
                    x.DocumentName = documentName.Length < 150 ? documentName : documentName.Substring(0, 147) + "...";
                }

                x.AccountName = x.AccountName.IsNullOrEmpty() ? "N/A" : x.AccountName;
                jobList.Add(new JobItem(x));
            });

            // Newest submissions come first; the sort is applied after all jobs are converted to
            // JobItem.
            return jobList.OrderByDescending(x => x.SubmittedTime).ToList();
        }

        public async Task<int> GetJobCountAsync(bool? includeRejectedJobs)
        {
            // The count comes from fetching and processing the full job list, including name
            // decryption, so it costs as much as GetJobsAsync.
            var result = await GetJobsAsync(includeRejectedJobs);
            return result?.Count ?? 0;
        }

        public Task<ThemeResponse> GetThemeAsync(string theme)
        {
            return ExecuteFlurlAsync<ThemeResponse>(() => DataClient
                .Request($"theme/{theme}")
                .GetJsonAsync<ThemeResponse>(), InternalErrorCodes.GetThemeError);
        }

        public Task<JobRelease> ReleaseAllJobsAsync(string device)
        {
            // The telemetry event is started before the release request; SentEventSink logs its
            // own failures, so telemetry errors do not stop the release.
            SentEventSink(EventSinks.PrintAll);

            return ExecuteFlurlAsync(() => DataClient
                .Request("jobs/Actions/ReleaseAll")
                .PostJsonAsync(new ReleaseAllJobsRequest{ReleasePrintDevice = device}).ReceiveJson<JobRelease>(),
                InternalErrorCodes.ReleaseError);
        }

        public Task<JobRelease> ReleaseJobsAsync(ReleaseJobsRequest request)
        {
            SentEventSink(EventSinks.Print);

            return ExecuteFlurlAsync(() => DataClient
                .Request("jobs/Actions/Release")
                .PostJsonAsync(request).ReceiveJson<JobRelease>(),
                InternalErrorCodes.ReleaseError);
        }

        public Task<SecureJobReleaseStatus> ReleaseAllJobsStatusAsync(Guid releaseId)
        {
            // The releaseId is placed in the URL path to query the status of a single release-all
            // operation.
            return ExecuteFlurlAsync(() => DataClient
                    .Request($"jobs/Actions/ReleaseAll/{releaseId}")
                    .GetJsonAsync<SecureJobReleaseStatus>(),
                InternalErrorCodes.GetReleaseStatusError);
        }

        public async Task DeleteJobs(IEnumerable<JobItem> jobs)
        {
            // A null collection returns at once and sends no delete event.
            if (jobs == null) return;

            var tasks = new List<Task>();
            // One delete request is started per job, so all deletions run concurrently.
            jobs.ForEach(x => tasks.Add(ExecuteFlurlAsync(() => DataClient.Request($"jobs/{x.Identifier}")
                    .DeleteAsync(), InternalErrorCodes.DocumentDeleteError)));

            // If any deletion fails, WhenAll rethrows and the delete event below is not sent; an
            // empty collection completes at once and still sends the event.
            await Task.WhenAll(tasks.ToArray());

            SentEventSink(EventSinks.Delete);
        }

        public async Task<bool> ServiceConnectionCheck()
        {
            // Every exception is caught and reported as false, so callers get a plain reachable or
            // unreachable answer.
            try
            {
                var response = await DataClient
                    .Request("status-check")
                    .GetAsync().ConfigureAwait(false);
                return response.IsSuccessStatusCode;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Posts a telemetry record for one event type, logging and swallowing any error so that
        /// callers are never interrupted by a telemetry failure.
        /// </summary>
        public async Task SentEventSink(EventSinks events)
        {
            try
            {
                Logger.LogDebug($"SentEventSink");
                // SourceVersion joins the app version and build with a dot, so version 2.1 with
                // build 45 gives "2.1.45".
                var mobileTelemetryRequest = new MobileTelemetryRequest
                {
                    CustomerId = _serverSettings.CustomerId,
                    Event = events,
                    Source = "MobileApp",
                    SourceVersion = string.Format(VersionTracking.CurrentVersion + "." + VersionTracking.CurrentBuild),
                    SourceOs = _settings.Platform,
                    SourceOsVersion = _settings.PlatformVersion
                };
                await (DataClient.Request("eventsink").PostJsonAsync(mobileTelemetryRequest)).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.LogError($"Sent Event Sink error {e.Message}");
            }
        }
        
        public async Task<AccountsResponse> GetAccountsAsync()
        {
            Logger.LogDebug($"GetAccountsAsync");

            // The x-timezone-offset header carries the minutes value from _offset, computed anew
            // for each request.
            return await ExecuteFlurlAsync<AccountsResponse>(() => DataClient
                            .Request("accounts")
                            .WithHeader("x-timezone-offset", _offset())
                            .GetJsonAsync<AccountsResponse>(),
                InternalErrorCodes.GetJobOrScanError);
        }

        public async Task<Account> SetActiveAccountsAsync(ChangeActiveAccountRequest request)
        {
            // A null request yields a null account without contacting the server.
            if (request == null) return await Task.FromResult((Account)null);

            Logger.LogDebug($"GetActiveAccountsAsync {request.AccountId}");

            try
            {
                // The server's UserAccountSummary reply is returned as the Account result.
                return await ExecuteFlurlAsync(() => DataClient
                        .Request("accounts", "active")
                        .WithHeader("x-timezone-offset", _offset())
                        .PostJsonAsync(request).ReceiveJson<UserAccountSummary>(),
                    InternalErrorCodes.GetJobOrScanError);
            }
            catch (Exception e)
            {
                // Any failure is logged at debug level and turned into a null result instead of an
                // exception.
                Logger.LogDebug($"GetActiveAccountsAsync{e.Message}");
            }

            return await Task.FromResult((Account)null);
        }

        public async Task<ChangeAccountResponse> ChangeJobAccountAsync(ChangeAccountRequest request)
        {
            // A null request returns null without any request or log entry.
            if (request == null) return null;

            Logger.LogDebug($"ChangeJobAccountAsync");

            try
            {
                // Same pattern as SetActiveAccountsAsync: the offset header is sent, and any
                // exception is logged below and null is returned.
                return await ExecuteFlurlAsync(() => DataClient
                .Request("jobs", "change-account")
                .WithHeader("x-timezone-offset", _offset())
                .PostJsonAsync(request).ReceiveJson<ChangeAccountResponse>(), InternalErrorCodes.GetJobOrScanError);
            }
            catch (Exception e)
            {
                Logger.LogDebug($"GetActiveAccountsAsync{e.Message}");
            }

            return await Task.FromResult((ChangeAccountResponse)null);
        }
        
        private double _offset()
        {
            // Minutes east of UTC at the current moment, so daylight saving is reflected: UTC+5:30
            // gives 330 and UTC-5 gives -300.
            return TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
        }
        
        /// <summary>
        /// Add, remove and update all target the same Devices endpoint with the device info as the
        /// JSON body, differing only in HTTP method (POST, DELETE, PUT).
        /// </summary>
        public Task AddUserDeviceInfoAsync(UserDeviceInfo userDeviceInfo)
        {
            // The argument must be non-null because its fields are read here for logging before
            // the request is built.
            Logger.LogDebug("Add Device: {Platform}, {Model}, {Version}, '{Name}'", userDeviceInfo.Platform,
                userDeviceInfo.Model, userDeviceInfo.Version, userDeviceInfo.Name);

            return ExecuteFlurlAsync(() => DataClient
                    .Request("Devices")
                    .PostJsonAsync(userDeviceInfo),
                InternalErrorCodes.GetCustomerSettingsError);
        }

        public Task RemoveUserDeviceInfoAsync(UserDeviceInfo userDeviceInfo)
        {
            Logger.LogDebug("Remove Device: {Platform}, {Model}, {Version}, '{Name}'", userDeviceInfo.Platform,
                userDeviceInfo.Model, userDeviceInfo.Version, userDeviceInfo.Name);

            return ExecuteFlurlAsync(() => DataClient
                    .Request("Devices")
                    .SendJsonAsync(HttpMethod.Delete, userDeviceInfo),
                InternalErrorCodes.GetCustomerSettingsError);
        }

        public Task UpdateUserDeviceInfoAsync(UserDeviceInfo userDeviceInfo)
        {
            Logger.LogDebug("Update Device: {Platform}, {Model}, {Version}, '{Name}'", userDeviceInfo.Platform,
                userDeviceInfo.Model, userDeviceInfo.Version, userDeviceInfo.Name);

            // PUT replaces the device record the server matches from the body.
            return ExecuteFlurlAsync(() => DataClient
                    .Request("Devices")
                    .PutJsonAsync(userDeviceInfo),
                InternalErrorCodes.GetCustomerSettingsError);
        }
    }
}
