/*
 * Runs an Android print service that sends queued print jobs to an IPP server and copies the
 * server-side job state back onto the Android job. OnCreate builds a DI container and resolves
 * every dependency the later callbacks use. OnPrintJobQueued buffers the document and submits it
 * through PrintDocumentAsync. It then records the returned IPP job id, with a cancellation source,
 * in _jobs and starts a polling loop that queries the job state every five seconds until the entry
 * is removed or its token is cancelled. OnRequestCancelPrintJob and OnDestroy cancel those
 * sources, and a cancel request also cancels the job on the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Print;
using Android.PrintServices;
using Android.Runtime;
using Android.Widget;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.SppMobile;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.Services;
using Evritro.Printing.Ipp;
using Stream = System.IO.Stream;

namespace SppMobile.Common.Platforms.Droid
{
    public abstract class BaseCupsService : PrintService, IPrintService
    {
        /// <summary>
        /// Holds only jobs the server accepted, each with its IPP job id and cancellation source.
        /// Terminal states, failures and successful cancels remove the entry, and the polling loop
        /// reads the entry on each pass.
        /// </summary>
        private readonly Dictionary<global::Android.PrintServices.PrintJob, PrintJobTracking> _jobs;
        private IServiceProvider _container;
        private ILogger _logger;
        private ITokenProvider _accessTokenProvider;
        private IServerSettings _serverSettings;
        private IRegistrationService _registrationService;
        private IMessengerService _messenger;
        private ILocalize _localizeService;
        private IIppService _ippService;

        /// <summary>
        /// Milliseconds StartPolling waits between two job-state queries.
        /// </summary>
        private const int JobCheckPollingInterval = 5000;

        /// <inheritdoc />
        protected BaseCupsService()
        {
            _jobs = new Dictionary<global::Android.PrintServices.PrintJob, PrintJobTracking>();
        }

        /// <summary>
        /// Derived services supply the logging setup that Initialize hands to Startup.Init.
        /// </summary>
        protected abstract void ConfigLogging(ILoggingBuilder builder);

        /// <summary>
        /// Uses a host builder to configure services for a maui application.
        /// </summary>
        /// <param name="ctx">The host builder context</param>
        /// <param name="services">The service collection</param>
        protected virtual void ConfigServices(HostBuilderContext ctx, IServiceCollection services)
        {
            services.ConfigDroidCommon();

            services.AddSingleton<IRegistrationService, RegistrationService>();

            // Resolving IPrintService returns this running service, not a new instance.
            services.AddSingleton<IPrintService>(_ => this);
            // Transient, so each OnCreatePrinterDiscoverySession call gets a fresh session.
            services.AddTransient<CupsPrinterDiscoverySession>();
        }

        /// <inheritdoc />
        public override void OnCreate()
        {
            // Every dependency field is set here, so the other callbacks rely on OnCreate having
            // run first.
            Initialize();
        }

        /// <inheritdoc />
        public override void OnDestroy()
        {
            // Stops every polling loop still running. Entries stay in _jobs and the server-side
            // jobs are not cancelled.
            foreach (var jobStatus in _jobs.Values)
            {
                jobStatus.CancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Shows a toast with the text of the message key for the current culture.
        /// </summary>
        public void ShowToastMessageByKey(string resourceKey, [GeneratedEnum] ToastLength duration = ToastLength.Long)
        {
            // A toast that cannot be shown is only logged, so a display error does not abort the
            // print callback that asked for it.
            try
            {
                Toast.MakeText(this, GetLocalString(resourceKey), duration).Show();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to display toast message");
            }
        }

        /// <summary>
        /// A value type, but copies share one CancellationTokenSource reference, so cancelling
        /// through a copy also cancels the stored entry.
        /// </summary>
        private struct PrintJobTracking
        {
            public CancellationToken Token => CancellationTokenSource.Token;
            public int JobId;
            public CancellationTokenSource CancellationTokenSource;
        }

        private void Initialize()
        {
            // Startup.Init receives ConfigServices and ConfigLogging to build the container.
            _container = Startup.Init(ConfigServices, ConfigLogging);

            _accessTokenProvider = _container.GetRequiredService<ITokenProvider>();
            _registrationService = _container.GetRequiredService<IRegistrationService>();
            _serverSettings = _container.GetRequiredService<IServerSettings>();

            _messenger = _container.GetRequiredService<IMessengerService>();
            _localizeService = _container.GetRequiredService<ILocalize>();
            _ippService = _container.GetRequiredService<IIppService>();
            _logger = _container.GetRequiredService<ILogger<BaseCupsService>>();

            // Applies the current culture so GetLocalString returns text in that culture.
            _localizeService.SetLocale(_localizeService.GetCurrentCultureInfo());
            IBranding branding = _container.GetRequiredService<IBranding>();
            // Points the MonkeyCache barrel store at the branding's application id.
            MonkeyCache.FileStore.Barrel.ApplicationId = branding.BarrelApplicationId;

            _logger.LogDebug("Finished Cups service initialization.");
        }

        public bool IsRegistered => _registrationService.IsRegistered;
        public bool MobileSubmissionEnabled => _serverSettings.MobileSubmissionEnabled;
        public string CustomerId => _serverSettings.CustomerId;
        /// <summary>
        /// A PrintService is itself a Context, so the service returns itself.
        /// </summary>
        public Context Context => this;

        /// <summary>
        /// Gets the toast message text from the message key for the current culture.
        /// </summary>
        private string GetLocalString(string key)
        {
            return _localizeService.GetString(key);
        }

        /// <summary>
        /// An unauthorized response fails the job with the localized CUPS_err_401 text. Any other
        /// IPP error fills the CUPS_err_job_exception template with the Android job id as argument
        /// 0 and the exception message as argument 1.
        /// </summary>
        private void HandleJobException(global::Android.PrintServices.PrintJob printJob, IppResponseException e)
        {
            if (e.IsUnAuthorizedException())
            {
                printJob.Fail(GetLocalString("CUPS_err_401"));
                ShowToastMessageByKey("CUPS_err_401");
            }
            else
            {
                var message = string.Format(GetLocalString("CUPS_err_job_exception"), printJob.Id, e.Message);
                printJob.Fail(message);

                Toast.MakeText(this, message, ToastLength.Long).Show();
            }
        }

        /// <inheritdoc />
        protected override PrinterDiscoverySession OnCreatePrinterDiscoverySession()
        {
            _logger.LogDebug("OnCreatePrinterDiscoverySession");

            return _container.GetRequiredService<CupsPrinterDiscoverySession>();
        }

        /// <inheritdoc />
        protected override async void OnPrintJobQueued(global::Android.PrintServices.PrintJob printJob)
        {
            _logger.LogDebug("OnPrintJobQueued:" + printJob.Info.PrinterId.LocalId);

            PrintJobInfo printJobInfo = printJob.Info;
            global::Android.Print.PrinterId? printerId = printJobInfo.PrinterId;
            var printJobName = printJob.Document.Info.Name;
            ParcelFileDescriptor? fileDescriptor = printJob.Document.Data;

            // Without a printer id or document data the job is failed before Start and nothing is
            // sent.
            if (printerId == null)
            {
                _logger.LogDebug("Tried to queue a job, but the printer ID is null");
                printJob.Fail("Invalid printer Id.");
                return;
            }

            if (fileDescriptor == null)
            {
                _logger.LogDebug(
                    "Tried to queue a job, but the document data (file descriptor) is null");
                printJob.Fail("Invalid document data.");
                return;
            }

            try
            {
                // The job is marked started before the upload, so it shows as in progress while
                // the document is sent.
                printJob.Start();

                // The job is tracked only after the server returns an id. A cancel request that
                // arrives during the upload finds no entry and is ignored.
                int jobId = await PrintDocumentAsync(printJobInfo, printJobName, fileDescriptor);
                var token = new PrintJobTracking()
                {
                    JobId = jobId,
                    CancellationTokenSource = new CancellationTokenSource()
                };

                _jobs[printJob] = token;

                // Not awaited: the loop runs on its own while this callback closes the descriptor
                // in finally.
                StartPolling(printJob, token.Token);
            }
            catch (IppResponseException e)
            {
                _logger.LogError(e, "Failed to submit print job.");
                HandleJobException(printJob, e);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to submit print job.");
                printJob.Fail(e.Message);
            }
            finally
            {
                try
                {
                    // Runs on success and on failure. An IOException from closing is logged and
                    // not rethrown.
                    fileDescriptor.Close();
                }
                catch (IOException e)
                {
                    _logger.LogError(e, "Job document data (file descriptor) couldn't close.");
                }
            }
        }

        /// <inheritdoc />
        protected override async void OnRequestCancelPrintJob(global::Android.PrintServices.PrintJob printJob)
        {
            PrintJobId? printJobId = printJob.Id;
            if (printJobId == null)
            {
                _logger.LogDebug("Tried to cancel a job, but the print job ID is null");
                return;
            }

            try
            {
                // Jobs never submitted, or already finished, have no entry. The request ends here
                // without calling printJob.Cancel.
                if (!_jobs.ContainsKey(printJob))
                {
                    _logger.LogDebug("Tried to cancel a job, but the print job is no longer available");
                    return;
                }

                PrintJobTracking printJobTracking = _jobs[printJob];
                // Stops the polling loop before the server cancel, so a state query does not act
                // on a job being cancelled.
                if (!printJobTracking.CancellationTokenSource.IsCancellationRequested)
                {
                    printJobTracking.CancellationTokenSource.Cancel();
                }

                // If the server cancel throws, the entry stays, the Android job is not cancelled
                // and the error is only logged.
                await _ippService.CancelJobAsync(
                    printJob.Info.PrinterUri(),
                    printJobTracking.JobId);

                _jobs.Remove(printJob);
                printJob.Cancel();
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Failed to cancel job {printJobId}");
            }
        }

        private async Task<int> PrintDocumentAsync(
            PrintJobInfo printJobInfo,
            string jobName,
            ParcelFileDescriptor fd)
        {
            _logger.LogDebug("PrintDocumentAsync:" + jobName);

            // The whole document is copied into memory and rewound to position 0, so the upload
            // starts at its first byte.
            await using var memStream = new MemoryStream();
            await using Stream documentStream = new InputStreamInvoker(new ParcelFileDescriptor.AutoCloseInputStream(fd));
            await documentStream.CopyToAsync(memStream);
            memStream.Position = 0;

            var response = await _ippService.PrintJobAsync(
                printJobInfo.PrinterUri(),
                printJobInfo.GetPrintJobAttributes(jobName),
                memStream);

            // The IPP job id is narrowed to int for the tracking entry.
            return (int)response.JobId;
        }

        /// <summary>
        /// Ends when UpdateJobStatusAsync reports the job untracked or the token is cancelled. A
        /// cancel during Task.Delay ends the task with a TaskCanceledException.
        /// </summary>
        private async Task StartPolling(global::Android.PrintServices.PrintJob printJob, CancellationToken token)
        {
            bool pollingFlag = true;

            while (pollingFlag && token.IsCancellationRequested == false)
            {
                // The job id is read from _jobs again on every pass.
                pollingFlag = await UpdateJobStatusAsync(printJob, _jobs[printJob].JobId, token);
                if (pollingFlag)
                {
                    await Task.Delay(JobCheckPollingInterval, token);
                }
            }
        }

        /// <summary>
        /// Returns whether the job is still in _jobs. States other than Canceled, Aborted and
        /// Completed leave the entry, so polling continues.
        /// </summary>
        private async Task<bool> UpdateJobStatusAsync(
            global::Android.PrintServices.PrintJob printJob,
            int jobId,
            CancellationToken token)
        {
            try
            {
                IppJobState state = await _ippService.GetJobStateAsync(printJob.Info.PrinterUri(), jobId, token);

                _logger.LogDebug($"Updated job status with job state {state}.");

                switch (state)
                {
                    case IppJobState.Canceled:
                        _jobs.Remove(printJob);
                        printJob.Cancel();
                        break;
                    case IppJobState.Aborted:
                        _jobs.Remove(printJob);
                        printJob.Fail("Print job aborted.");
                        break;
                    case IppJobState.Completed:
                        _jobs.Remove(printJob);
                        printJob.Complete();
                        break;
                }
            }
            catch (IppResponseException e)
            {
                _logger.LogError(e, $"Failed to get job state for job {jobId}");
                _jobs.Remove(printJob);

                // The server no longer knows the job, so it is taken as finished and completed.
                if (e.StatusCode == IppStatusCode.ClientErrorNotFound)
                {
                    printJob.Complete();
                    // Returns false, since the entry was removed just above.
                    return _jobs.ContainsKey(printJob);
                }

                if (e.IsUnAuthorizedException())
                {
                    printJob.Fail(GetLocalString("CUPS_err_401"));
                    ShowToastMessageByKey("CUPS_err_401");
                    return _jobs.ContainsKey(printJob);
                }

                // Any other IPP status fails the job with the server's message.
                printJob.Fail(e.Message);
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Failed to get job state for job {jobId}");
                _jobs.Remove(printJob);
                printJob.Fail(e.Message);
            }

            // False after every terminal state or error, which ends StartPolling.
            return _jobs.ContainsKey(printJob);
        }

        /// <summary>
        /// Exposes the protected-style PrintService.GeneratePrinterId to callers that hold only
        /// IPrintService.
        /// </summary>
        global::Android.Print.PrinterId IPrintService.GeneratePrinterId(string localId)
        {
            return GeneratePrinterId(localId);
        }
    }
}
