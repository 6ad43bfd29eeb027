/*
 * Declares the asynchronous operations a client can call on the mobile data service. These cover
 * print jobs, releases and their status, customer settings and themes, billing accounts, event
 * reporting, a connection check and user device records. Each member returns a Task, so callers
 * await every call.
 */
using Evritro.BillingAccounts.Models;
using Evritro.Mobile.Forms.Core.Model;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mobile.ServiceProxy.Services;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evritro.Mobile.ServiceProxy.Interfaces
{
    public interface IMobileDataService
    {
        /// <summary>
        /// When includeRejectedJobs is null, the service's default decides whether rejected jobs
        /// are included.
        /// </summary>
        Task<List<JobItem>> GetJobsAsync(bool? includeRejectedJobs = null);
        /// <summary>
        /// Unlike GetJobsAsync, includeRejectedJobs has no default here, so callers must pass it
        /// explicitly, though null is still accepted.
        /// </summary>
        Task<int> GetJobCountAsync(bool? includeRejectedJobs);
        /// <summary>
        /// Returns a release whose id can be polled with ReleaseAllJobsStatusAsync.
        /// </summary>
        Task<JobRelease> ReleaseAllJobsAsync(string device);
        Task<JobRelease> ReleaseJobsAsync(ReleaseJobsRequest request);
        Task<SecureJobReleaseStatus> ReleaseAllJobsStatusAsync(Guid releaseId);
        Task<CustomerSettingsResponse> GetCustomerSettingsAsync();
        Task<ThemeResponse> GetThemeAsync(string theme);
        Task DeleteJobs(IEnumerable<JobItem> jobs);
        Task<bool> ServiceConnectionCheck();
        Task SentEventSink(EventSinks events);

        /// <summary>
        /// Account calls use models from the billing accounts namespace rather than the data
        /// service models.
        /// </summary>
        Task<AccountsResponse> GetAccountsAsync();
        Task<Account> SetActiveAccountsAsync(ChangeActiveAccountRequest request);
        Task<ChangeAccountResponse> ChangeJobAccountAsync(ChangeAccountRequest request);

        /// <summary>
        /// Adding, removing and updating a device record all take the same UserDeviceInfo model.
        /// </summary>
        Task AddUserDeviceInfoAsync(UserDeviceInfo userDeviceInfo);
        Task RemoveUserDeviceInfoAsync(UserDeviceInfo userDeviceInfo);
        Task UpdateUserDeviceInfoAsync(UserDeviceInfo userDeviceInfo);
    }
}
