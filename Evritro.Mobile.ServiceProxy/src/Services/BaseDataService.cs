using Flurl.Http;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Extensions;
using Polly;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;

namespace Evritro.Mobile.ServiceProxy.Services;

/// <summary>
/// Base for services that call a named HTTP client and retry transient failures before mapping them
/// to the app's own exceptions.
/// </summary>
public abstract class BaseDataService
{
    private readonly IHttpClientFactory _httpClientFactory;
    /// <summary>
    /// Only these gateway, timeout and server-error statuses trigger a Flurl retry; client errors
    /// such as 4xx fail on the first attempt.
    /// </summary>
    private static readonly HttpStatusCode[] HttpStatusCodesWorthRetrying =
    [
        HttpStatusCode.BadGateway,
        HttpStatusCode.ServiceUnavailable,
        HttpStatusCode.GatewayTimeout,
        HttpStatusCode.RequestTimeout,
        HttpStatusCode.InternalServerError
    ];

    /// <summary>
    /// The logger to log message
    /// </summary>
    protected ILogger Logger { get; }

    /// <summary>
    /// The name of the client configured
    /// </summary>
    protected string ServiceClientName { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseDataService"/> class.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="httpClientFactory">The client factory.</param>
    /// <param name="clientName">The client name.</param>
    [SuppressMessage("Design", "EXTGEN035:Check missing null parameter validation", Justification = "Reviewed.")]
    protected BaseDataService(ILogger logger, IHttpClientFactory httpClientFactory, string clientName)
    {
        Logger = logger;
        ServiceClientName = clientName;
        _httpClientFactory = httpClientFactory;
    }

    /// <summary>
    /// Execute the action with a wait and retry policy.
    /// Using Flurl.
    /// </summary>
    /// <typeparam name="TResult">The type of API response.</typeparam>
    /// <param name="action">The action.</param>
    /// <param name="errorCode">The error code.</param>
    /// <returns>The result.</returns>
    protected async Task<TResult> ExecuteFlurlAsync<TResult>(Func<Task<TResult>> action, InternalErrorCodes errorCode)
    {
        // Retries run inside the try, so logging and conversion happen once, after the last
        // attempt has failed.
        try
        {
            return await FlurlWaitAndRetryPolicy.ExecuteAsync(action);
        }
        catch (FlurlHttpException ex)
        {
            // HttpStatus is null when no response arrived, for example on a connection failure.
            Logger.LogError(ex, $"ExecuteAsync failed with status code '{ex.Call?.HttpStatus}'.", Array.Empty<object>());
            // Flurl failures leave this method as the exception built from errorCode; any other
            // exception is logged and rethrown unchanged.
            throw await ex.ToEvritroException(errorCode);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, $"Data service call failed due to '{ex.Message}'.");
            throw;
        }
    }

    /// <summary>
    /// A new policy is built on each access. Two waits give at most three attempts, pausing 1 s and
    /// then 2 s, so about 3 s of delay in total.
    /// </summary>
    private Polly.Retry.AsyncRetryPolicy FlurlWaitAndRetryPolicy =>
        Policy.Handle<FlurlHttpTimeoutException>()
            .Or<FlurlHttpException>(ex => ex.Call.HttpStatus.HasValue && HttpStatusCodesWorthRetrying.Contains((HttpStatusCode)ex.Call.HttpStatus))
            .WaitAndRetryAsync(new[]
            {
                TimeSpan.FromSeconds(1),
                TimeSpan.FromSeconds(2)
            }, (ex, delay, retryCount, context) =>
            {
                // retryCount starts at 1, so it reads 1 and then 2.
                Logger.LogWarning($"Flurl retry:{retryCount}");
            });

    /// <summary>
    /// The client for making data service calls
    /// ... using Flurl
    /// </summary>
    protected IFlurlClient DataClient => new FlurlClient(HttpClient);

    /// <summary>
    /// The HTTP client for making data service calls
    /// </summary>
    protected virtual HttpClient HttpClient => _httpClientFactory.CreateClient(ServiceClientName);
}
