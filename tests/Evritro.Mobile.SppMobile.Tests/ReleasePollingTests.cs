/*
 * Drives JobListViewModel through a release. One selected job is loaded, then a barcode scan
 * message names the printer. The view model posts a release request and polls its status.
 * FakeMobileDataService is given the status sequence to answer and counts polls and job fetches.
 * The dialog double records any messages shown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Evritro.Mobile.Forms.Core.Services;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mobile.SppMobile.Messages;
using Evritro.Mobile.SppMobile.ViewModels;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models;
using Microsoft.Extensions.Logging.Abstractions;

namespace Evritro.Mobile.SppMobile.Tests
{
    /// <summary>
    /// Releasing the selected jobs at a scanned printer; each status poll comes 10 s after the last.
    /// </summary>
    public class ReleasePollingTests
    {
        private readonly MessengerService _messenger = new MessengerService();
        private readonly FakeDialogService _dialogs = new FakeDialogService();

        /// <summary>
        /// Builds a view model holding one selected two-page job and starts it. It then sends the
        /// scan and waits until at least one poll has happened and the view model is no longer
        /// busy. The wait is capped at 40 s so a stuck release cannot hang the test.
        /// </summary>
        private async Task<JobListViewModel> ReleaseAsync(FakeMobileDataService data)
        {
            var viewModel = new JobListViewModel(new KeyLocalizer(), null, _messenger, _dialogs, null,
                NullLogger<JobListViewModel>.Instance, data, new FakeServerSettings(), null);
            var job = new JobItem(new Evritro.Mobile.ServiceProxy.Models.Job { Identifier = Guid.NewGuid(), TotalPages = 2 }) { Selected = true };
            viewModel.Items = new List<JobItem> { job };
            viewModel.Start();

            _messenger.Send(new BarcodeScannedMessage(this, "printer-7", false), BarcodeScannedMessage.MessageId);

            var timer = Stopwatch.StartNew();
            // The StatusPolls == 0 check keeps the loop waiting before the first poll, while
            // IsBusy may still be false.
            while ((data.StatusPolls == 0 || viewModel.IsBusy) && timer.Elapsed < TimeSpan.FromSeconds(40))
            {
                await Task.Delay(100);
            }
            // The extra 300 ms lets the list refresh that follows the final status finish before
            // Cleanup runs.
            await Task.Delay(300);
            viewModel.Cleanup();
            return viewModel;
        }

        [Fact]
        public async Task Released_RefreshesTheListOnceWithoutAlert()
        {
            // Releasing is answered first, so a second poll is needed. Released then ends polling,
            // and the list is reloaded once and comes back empty.
            var data = new FakeMobileDataService(SecureJobReleaseStatusEnum.Releasing, SecureJobReleaseStatusEnum.Released);

            var viewModel = await ReleaseAsync(data);

            Assert.Equal("printer-7", data.ReleaseRequest.ReleasePrintDevice);
            Assert.Single(data.ReleaseRequest.Jobs);
            Assert.Equal(2, data.StatusPolls);
            Assert.Equal(1, data.JobFetches);
            Assert.Empty(_dialogs.Messages);
            Assert.Empty(viewModel.Items);
        }

        [Fact]
        public async Task Error_ShowsTheServiceMessageAndRefreshes()
        {
            // An Error on the first poll stops polling, shows the service's message in a dialog,
            // and still reloads the list once.
            var data = new FakeMobileDataService(SecureJobReleaseStatusEnum.Error);

            await ReleaseAsync(data);

            Assert.Equal(1, data.StatusPolls);
            Assert.Equal(new[] { "Printer offline" }, _dialogs.Messages);
            Assert.Equal(1, data.JobFetches);
        }
    }
}
