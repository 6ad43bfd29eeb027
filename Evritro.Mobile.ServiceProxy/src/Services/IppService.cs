/*
 * Sends IPP requests (listing printers, reading printer attributes, submitting a print job,
 * reading a job's state and cancelling a job) through an IppClient built over the named HttpClient
 * from BaseDataService. Each call runs inside ExecuteWithRetryAsync, a Polly wait-and-retry that
 * makes up to three attempts, pausing 1s and then 2s between them. Non-success responses to posted
 * messages become IppResponseException, so the policy can decide by IPP status code whether a
 * failure is transient. Final failures are logged and rethrown unchanged.
 */
using Microsoft.Extensions.Logging;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Printing.Ipp;
using Evritro.Printing.Ipp.ActionMessages;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Authentication;
using Evritro.Printing.Ipp.Constants;
using Evritro.Printing.Ipp.Extensions;
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.JobStatus;
using Evritro.Printing.Ipp.Standard.Operation;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.Http;
using Polly;
using Attribute = Evritro.Printing.Ipp.Attribute.IppAttribute;
using JobId = Evritro.Printing.Ipp.Standard.Operation.JobId;

namespace Evritro.Mobile.ServiceProxy.Services;

public class IppService : BaseDataService, IIppService
{
    /// <summary>
    /// Passed to the base constructor and used with IHttpClientFactory.CreateClient, so whatever is
    /// registered under this name configures every request made here.
    /// </summary>
    public const string ClientName = "IppServiceClient";
    
    private readonly IAuthenticationProvider _authorizationProvider;
    private readonly ILogger<IppClient> _clientLogger;
    /// <summary>
    /// Sent as "requested-attributes", so the printer's reply is limited to these names.
    /// </summary>
    private static readonly string[] PrinterRequiredAttributes = {
        IppConstants.PrinterIsAcceptingJobs,
        IppConstants.PrinterStateReasons,
        IppConstants.PrinterMakeAndModel,
        IppConstants.PrinterGeoLocation,
        IppConstants.PrinterLocation,
        // The print capabilities are built from these.
        "media-default", "media-supported", "media-left-margin-supported", "media-right-margin-supported",
        "media-top-margin-supported", "media-bottom-margin-supported", "printer-resolution-default",
        "printer-resolution-supported", "print-color-mode-default", "print-color-mode-supported",
        "sides-default", "sides-supported"
    };

    /// <summary>
    /// Only these IPP statuses cause a retry; any other IppResponseException is rethrown after the
    /// first attempt.
    /// </summary>
    private static readonly IppStatusCode[] IppStatusCodesWorthRetrying =
    [
        IppStatusCode.ServerError_Busy,
        IppStatusCode.ServerError_ServiceUnavailable,
        IppStatusCode.ServerError_TemporaryError
    ];

    [SuppressMessage("Design", "EXTGEN035:Check missing null parameter validation", Justification = "Reviewed.")]
    [SuppressMessage("Design", "EXTGEN037:Check missing ArgumentNullException.ThrowIfNull", Justification = "Reviewed.")]
    public IppService(
        ILogger<IppService> serviceLogger,
        ILogger<IppClient> clientLogger,
        IHttpClientFactory httpClientFactory,
        IAuthenticationProvider authorizationProvider)
        : base(serviceLogger, httpClientFactory, ClientName)
    {
        _authorizationProvider = authorizationProvider;
        _clientLogger = clientLogger;
    }

    /// <inheritdoc />
    public Task<IppResponseMessage> GetPrintersAsync(
        string customerId,
        CancellationToken cancellationToken = default)
    {
        // Built once outside the retry lambda, so every attempt posts the same message object.
        var requestMsg = IppRequestMessage
            .Create(CompatibilityVersion.CompatibilityVersion20, IppOperation.CupsGetPrinters);

        // The request is posted to "print/{customerId}" without the authentication provider,
        // unlike PrintJobAsync.
        return ExecuteWithRetryAsync(async () =>
        {
            var response =
                await IppClient.PostAsync(
                    $"print/{customerId}",
                    requestMsg,
                    cancellationToken: cancellationToken);

            if (response.IsSuccessStatusCode)
            {
                return response;
            }
            else
            {
                // Carries the response's status code, which the retry filter checks; the message
                // is the first status message, or fixed text when there is none.
                throw new IppResponseException(response.StatusCode, response, response.GetStatusMessages().FirstOrDefault() ?? "Failed to get printers");
            }
        });
    }
    
    public async Task<IppAttributeCollection?> GetPrinterAttributesAsync(
        Uri printerUri,
        CancellationToken cancellationToken = default)
    {
        // RequestRetryPolicy is set on the request itself and is separate from the Polly policy
        // that wraps the call below.
        var request = new GetPrinterAttributesRequest
        {
            PrinterUri = new PrinterUri(printerUri),
            AttributeCollection = new IppAttributeCollection
            {
                new Attribute(IppAttributeTag.OperationAttributes, IppAttributeTag.Keyword, "requested-attributes", PrinterRequiredAttributes)
            },
            RequestRetryPolicy = { RetryCount = 2, RetryInterval = 2, RetryPeriod = 10 }
        };

        // A null response gives null instead of throwing.
        var response = await ExecuteWithRetryAsync(() => IppClient.GetPrinterAttributesAsync(request,
        cancellationToken: cancellationToken)).ConfigureAwait(false);
        return response?.Attributes;
    }

    /// <inheritdoc />
    public Task<PrintJobResponse> PrintJobAsync(
        Uri printerUri,
        IList<Attribute> jobAttributes,
        Stream documentStream,
        CancellationToken cancellationToken = default)
    {
        var requestMsg = IppRequestMessage
            .Create(CompatibilityVersion.CompatibilityVersion20, IppOperation.PrintJob)
            .WithPrinterUri(new PrinterUri(printerUri))
            .ConfigureRequest(r =>
            {
                // Called once per group tag, so items from jobAttributes are placed under the
                // operation group and the job group of the request.
                r.Attributes.CopyAttributesFrom(jobAttributes, groupTag: IppAttributeTag.OperationAttributes, add: (r, i) => r.Add(i));
                r.Attributes.CopyAttributesFrom(jobAttributes, groupTag: IppAttributeTag.JobAttributes, add: (r, i) => r.Add(i));
            });

        // Every retry sends this same stream; the request writer puts a seekable stream back
        // where it started, also after a send that failed part way.
        requestMsg.Data = documentStream;
        return ExecuteWithRetryAsync(async () =>
        {
            var response =
                await IppClient.PostAsync(printerUri, requestMsg, _authorizationProvider, cancellationToken: cancellationToken);
            if (response.IsSuccessStatusCode)
            {
                // Print job succeeded.
                return new PrintJobResponse(response);
            }
            else
            {
                throw new IppResponseException(response.StatusCode, response, response.GetStatusMessages().FirstOrDefault() ?? "Failed to print job.");
            }
        });


    }

    public async Task<IppJobState> GetJobStateAsync(
        Uri printerUri,
        int jobId,
        CancellationToken cancellationToken = default)
    {
        // Unlike GetPrinterAttributesAsync, this request carries the authentication provider.
        var request = new GetJobAttributesRequest
        {
            PrinterUri = new PrinterUri(printerUri),
            JobId = new JobId(jobId),
            AuthenticationProvider = _authorizationProvider,
            RequestRetryPolicy = { RetryCount = 2, RetryInterval = 2, RetryPeriod = 10 }
        };

        var response = await ExecuteWithRetryAsync(() => IppClient.GetJobAttributesAsync(request, cancellationToken: cancellationToken));
        // Reading State throws if the response has no job-state attribute.
        return response.Attributes.GetJobState()!.State;
    }

    /// <inheritdoc />
    public Task CancelJobAsync(
        Uri printerUri,
        int jobId,
        CancellationToken cancellationToken = default)
    {
        // Fewer and shorter inner retries than the other requests (count 1, period 5).
        var request = new CancelJobRequest
        {
            PrinterUri = new PrinterUri(printerUri),
            JobId = new JobId(jobId),
            AuthenticationProvider = _authorizationProvider,
            RequestRetryPolicy = { RetryCount = 1, RetryInterval = 2, RetryPeriod = 5 }
        };

        // The generic result is awaited by the caller only as a plain Task, so the response
        // content is discarded.
        return ExecuteWithRetryAsync(() => IppClient.CancelJobAsync(request, cancellationToken));
    }

    private async Task<TResult> ExecuteWithRetryAsync<TResult>(Func<Task<TResult>> action)
    {
        try
        {
            // A new policy is built for each call. HttpRequestException is always retried, and
            // IppResponseException only for the listed statuses. With a Busy status every time,
            // attempts run at about 0s, 1s and 3s, and the third failure reaches the catch below.
            return await Policy
                .Handle<HttpRequestException>()
                .Or<IppResponseException>(ex => IppStatusCodesWorthRetrying.Contains(ex.StatusCode))
                .WaitAndRetryAsync(new[]
                {
                    TimeSpan.FromSeconds(1),
                    TimeSpan.FromSeconds(2)
                })
                .ExecuteAsync(action);
        }
        catch (Exception ex)
        {
            // Also reached by errors the policy does not handle, such as cancellation, which are
            // logged without any retry.
            Logger.LogError(ex, $"Ipp service calls failed with error '{ex.Message}'.");
            throw;
        }
    }

    /// <summary>
    /// Each read makes a new IppClient over a new HttpClient from the factory, so every retry
    /// attempt inside a lambda uses a fresh client.
    /// </summary>
    private IppClient IppClient => new(HttpClient, _clientLogger);
}
