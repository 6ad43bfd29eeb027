/*
 * Implements the IPP client operations as extension methods on IppClient. The single-operation
 * methods build an IppRequestMessage through Create and send it through TimeoutExecuteAsync, which
 * runs the send inside the request's retry policy and turns a Polly timeout into a
 * ClientErrorTimeout response. They then throw IppResponseException on a non-success status, or
 * wrap the raw response in a typed result. GetPrinterConnectionUriAsync probes schemes and ports
 * to pick a connection URI, and MonitorJobAsync polls a job until it ends, fails or runs out of
 * time, cancelling it on the printer in the failure cases.
 */
using Microsoft.Extensions.Logging;
using Polly;
using Polly.Timeout;
using Evritro.Printing.Ipp.ActionMessages;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using Evritro.Printing.Ipp.Authentication;
using Evritro.Printing.Ipp.Exceptions;
using Evritro.Printing.Ipp.Formatters.Server;
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.PrinterDescription;
using Evritro.Printing.Ipp.Standard.PrinterStatus;
using Evritro.Printing.Ipp.Standard.JobStatus;
using Evritro.Printing.Ipp.Types;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evritro.Printing.Ipp.Extensions
{
    public static partial class IppClientExtensions
    {
        /// <summary>
        /// Shared by every call. Of the code shown, only LogRequestAsync and LogResponseAsync use
        /// these formatters, to serialize messages into text for trace output.
        /// </summary>
        private static readonly IppRequestMessageFormatter RequestMessageFormatter = new IppRequestMessageFormatter();
        private static readonly IppResponseMessageFormatter ResponseMessageFormatter = new IppResponseMessageFormatter();

        /// <summary>
        /// Picks the URI used to talk to the printer. Candidates are tried in a fixed order: ipp on
        /// 631, ipps on 631, then ipps on 443, each keeping the host and path of
        /// request.PrinterUri. The first candidate that answers with a usable attribute pair
        /// decides the result. Returns null when no candidate does.
        /// </summary>
        public static async Task<System.Uri> GetPrinterConnectionUriAsync(this IppClient client, Request request, CancellationToken cancellationToken = default(CancellationToken))
        {            
            var uris = new[]
            {
                new UriBuilder(request.PrinterUri) {Scheme = "ipp", Port = 631 }.Uri,
                new UriBuilder(request.PrinterUri) {Scheme = "ipps", Port = 631}.Uri,
                new UriBuilder(request.PrinterUri) {Scheme = "ipps", Port = 443}.Uri
            };

            foreach (System.Uri uri in uris)
            {
                try
                {
                    // Only the two attributes needed for the TLS decision are requested. A
                    // non-success status makes GetPrinterAttributesAsync throw
                    // IppResponseException instead of returning.
                    var response = await client.GetPrinterAttributesAsync(new GetPrinterAttributesRequest { PrinterUri = uri }, cancellationToken, new string[] { "uri-security-supported", "printer-uri-supported" }).ConfigureAwait(false);

                    var uriSecuritySupported = response.Attributes.GetUriSecuritySupported();
                    // Position of a case-insensitive "tls" entry. It is -1 when there is no such
                    // entry or when the attribute is missing and the lookup yields null.
                    var uriSecuritySupportedTlsIndex = uriSecuritySupported?.IndexOf("tls", StringComparer.OrdinalIgnoreCase) ?? -1;
                    // With no TLS entry, the candidate that answered is returned as it is, even
                    // when it is plain ipp.
                    if (uriSecuritySupportedTlsIndex == -1)
                    {
                        client.Logger?.LogWarning($"Output device does not support encrypted communications, fallback to connection '{uri}'");
                        return uri;
                    }

                    var printerUriSupported = response.Attributes.GetPrinterUriSupported();
                    // uri-security-supported and printer-uri-supported are read as parallel lists,
                    // so the TLS index selects the matching printer URI. Example: security values
                    // none, tls with two printer URIs picks the second URI. When the index lies
                    // past the end of the list, nothing is returned here and the loop moves on to
                    // the next candidate.
                    if (uriSecuritySupportedTlsIndex < printerUriSupported.Count())
                    {
                        var device = printerUriSupported.Supported[uriSecuritySupportedTlsIndex];
                        // Keeps the scheme, port and path the printer reported but swaps in the
                        // host that answered, so later calls go to the same host.
                        var secure = new UriBuilder(device) { Host = uri.Host };

                        client.Logger?.LogInformation($"Output device supports encrypted connections; reported '{device}', configured as '{secure.Uri}'");
                        return secure.Uri;
                    }
                }
                catch (IppException ex)
                {
                    // Logged and swallowed so the next candidate is tried. Exceptions of other
                    // types are not caught here and end the whole search.
                    client.Logger?.LogError(ex, $"Failed to get required printer attributes from '{uri}'");
                }
            }

            // Reached when every candidate either threw or had a TLS index beyond its printer URI
            // list.
            client.Logger?.LogError($"Failed to get output device encryption support, device might be offline, does not support ipp or address is in valid '{request.PrinterUri}'");
            return null;
        }

        /// <summary>
        /// Starts a chain by handing the value to the first asynchronous step.
        /// </summary>
        private static Task<TOut> StartAsync<TIn, TOut>(this TIn value, Func<TIn, Task<TOut>> next)
        {
            return next(value);
        }

        /// <summary>
        /// Awaits the previous step and feeds its result to the next, so steps run strictly one
        /// after another.
        /// </summary>
        private static async Task<TOut> ThenAsync<TIn, TOut>(this Task<TIn> current, Func<TIn, Task<TOut>> next)
        {
            var value = await current.ConfigureAwait(false);
            return await next(value).ConfigureAwait(false); ;
        }

        /// <summary>
        /// Pass-through logging step. With no logger, the request is returned untouched and never
        /// serialized. Otherwise it is written with the request formatter and emitted at trace
        /// level as UTF-8 text. The same instance is then returned, so the call can sit inside a
        /// chain.
        /// </summary>
        public static async Task<IppRequestMessage> LogRequestAsync(this ILogger logger, IppRequestMessage request)
        {
            if (logger == null)
            {
                return request;
            }

            using (var stream = new MemoryStream())
            {
                await RequestMessageFormatter.WriteAsync(stream, request, default(CancellationToken)).ConfigureAwait(false);

                logger.LogTrace("IPP Request: " + Encoding.UTF8.GetString(stream.ToArray()));
                return request;
            }
        }

        /// <summary>
        /// Mirrors LogRequestAsync for responses and uses the response formatter.
        /// </summary>
        public static async Task<IppResponseMessage> LogResponseAsync(this ILogger logger, IppResponseMessage response)
        {
            if (logger == null) {
                return response;
            }

            using (var stream = new MemoryStream())
            {
                await ResponseMessageFormatter.WriteAsync(stream, response, default(CancellationToken)).ConfigureAwait(false);

                logger.LogTrace("IPP Response: " + Encoding.UTF8.GetString(stream.ToArray()));
                return response;
            }
        }

        /// <summary>
        /// Builds the base every operation here starts from: version and operation code from the
        /// request, printer-uri and requesting-user-name, and the request's attribute collection
        /// copied for the operation-attributes group. Several operation methods copy the same
        /// collection again for the job-attributes group.
        /// </summary>
        private static IppRequestMessage Create(IppOperation operation, Request request)
        {
            return IppRequestMessage.Create(request.Version, operation)
                .WithPrinterUri(request.PrinterUri)
                .WithRequestingUserName(request.RequestingUsername)
                .ConfigureRequest(r =>
                {
                    r.Attributes.CopyAttributesFrom(request.AttributeCollection, groupTag: IppAttributeTag.OperationAttributes, add: (c, a) => c.Add(a));
                });
        }

        /// <summary>
        /// Adapter for synchronous builders: wraps the built message in a completed task and defers
        /// to the asynchronous overload.
        /// </summary>
        private static async Task<IppResponseMessage> TimeoutExecuteAsync<T>(this T request, IppClient client, Func<T, IppRequestMessage> buildRequest, CancellationToken cancellationToken = default(CancellationToken)) where T : Request
        {
            return await request.TimeoutExecuteAsync(client, r => Task.FromResult(buildRequest(r)), cancellationToken);
        }

       
        /// <summary>
        /// Runs one IPP exchange under the request's retry policy. The builder runs inside the
        /// policy delegate, so each attempt builds a fresh message; this matters for builders that
        /// fetch a document stream. A null message means there is nothing to send, so the call
        /// returns null without posting and callers must allow for that. A Polly timeout is not
        /// rethrown but becomes a ClientErrorTimeout response, which callers see as an ordinary
        /// failed status.
        /// </summary>
        private static async Task<IppResponseMessage> TimeoutExecuteAsync<T>(this T request, IppClient client, Func<T, Task<IppRequestMessage>> buildRequest, CancellationToken cancellationToken = default(CancellationToken)) where T : Request
        {
            // Declared outside the delegate so the timeout handler can name the operation of the
            // last message built. It stays null if the timeout struck before any message was
            // built.
            IppRequestMessage context = null;
            try
            {
                return await request.RequestRetryPolicy.RetryPolicy.ExecuteAsync(async token =>
                {
                    context = await buildRequest(request);
                    if (context == null)
                    {
                        return null;
                    }
                    // Posts with the token the policy supplies, not the caller's, so the policy's
                    // timeout can cancel the post.
                    return await PostWithLoggingAsync(context, client, request.PrinterUri, request.AuthenticationProvider, client.Logger, cancellationToken: token).ConfigureAwait(false);
                }, cancellationToken).ConfigureAwait(false);
            }
            catch (TimeoutRejectedException)
            {
                // If no message was built, the id reads "request" and a new empty response carries
                // the timeout status. Otherwise the response is created from the built message.
                var id = context?.OperationId.ToString() ?? "request";
                return (context?.CreateResponse() ?? new IppResponseMessage()).SetStatus(IppStatusCode.ClientErrorTimeout, $"Failed to complete IPP operation '{id}' within allowed time {request.RequestRetryPolicy.RetryPeriod}s.");
            }
        }

        public static async Task<GetPrinterAttributesResponse> GetPrinterAttributesAsync(this IppClient client, GetPrinterAttributesRequest request, CancellationToken cancellationToken = default(CancellationToken), params string[] requestedAttributes)
        {
            // requestedAttributes goes out as the requested-attributes keyword list. This builder
            // never returns null, so the status check below relies on a response being present.
            var response = await request.TimeoutExecuteAsync(client, r =>
            {
                return Create(IppOperation.GetPrinterAttributes, r)
                    .WithAttribute(new IppAttribute(IppAttributeTag.OperationAttributes, IppAttributeTag.Keyword,
                    "requested-attributes", requestedAttributes));
            }, cancellationToken).ConfigureAwait(false);

            if(!response.IsSuccessStatusCode)
            {
                throw new IppResponseException(response.StatusCode, response, response.GetStatusMessages().FirstOrDefault() ?? "Failed to get printer attributes");
            }

            return new GetPrinterAttributesResponse(response);
        }

        public static async Task<IdentifyPrinterResponse> IdentifyPrinterAsync(this IppClient client, IdentifyPrinterRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            var response = await request.TimeoutExecuteAsync(client, r =>
            {
                var msg = Create(IppOperation.IdentifyPrinter, r);

                // identify-actions starts empty. Values are added only for actions the request
                // wants and ActionsSupported lists.
                var action = msg.Attributes.Add(new IppAttribute(IppAttributeTag.OperationAttributes, IppAttributeTag.Keyword, "identify-actions"));

                if (r.PlaySound && r.ActionsSupported.IsSupported("sound"))
                {
                    action.Add(new Keyword("sound"));
                }

                // The display action also needs a message operation attribute carrying the text.
                if (r.Message.IsPresent() && r.ActionsSupported.IsSupported("display"))
                {
                    action.Add(new Keyword("display"));
                    msg.WithAttribute(new IppAttribute(IppAttributeTag.OperationAttributes, IppAttributeTag.TextWithoutLanguage, "message", r.Message));
                }

                // With no action left, returning null makes TimeoutExecuteAsync skip the post.
                // Example: PlaySound true but sound not supported, and no message, leaves zero
                // values.
                if (action.Values.Length == 0)
                {
                    return null;
                }
                return msg;
            }, cancellationToken).ConfigureAwait(false);

            // With a null response, the null-conditional check yields false, so nothing is thrown
            // and a result with Success true is built from a null raw response.
            if (!response?.IsSuccessStatusCode ?? false)
            {
                throw new IppResponseException(response.StatusCode, response, response.GetStatusMessages().FirstOrDefault() ?? "Failed to identify printer");
            }
            return new IdentifyPrinterResponse(response) { Success = true };
        }

        public static async Task<GetJobAttributesResponse> GetJobAttributesAsync(this IppClient client, GetJobAttributesRequest request, CancellationToken cancellationToken = default(CancellationToken), params string[] requestedAttributes)
        {
            // job-id selects the single job, and requested-attributes narrows the reply, as
            // MonitorJobAsync does with job-state and job-state-reasons.
            var response = await request.TimeoutExecuteAsync(client, r =>
            {
                return Create(IppOperation.GetJobAttributes, r)
                    .WithAttribute(r.JobId)
                    .WithAttribute(new IppAttribute(IppAttributeTag.OperationAttributes, IppAttributeTag.Keyword,
                        "requested-attributes", requestedAttributes));
            }, cancellationToken).ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {
                throw new IppResponseException(response.StatusCode, response, response.GetStatusMessages().FirstOrDefault() ?? "Failed to get job attributes");
            }

            return new GetJobAttributesResponse(response);
        }

        public static async Task<CancelJobResponse> CancelJobAsync(this IppClient client, CancelJobRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            // MonitorJobAsync calls this to stop jobs that fail or run out of time.
            var response = await request.TimeoutExecuteAsync(client, r =>
            {
                return Create(IppOperation.CancelJob, r)
                    .WithAttribute(r.JobId);
            }, cancellationToken).ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {
                throw new IppResponseException(response.StatusCode, response, response.GetStatusMessages().FirstOrDefault() ?? "Failed to cancel job");
            }

            return new CancelJobResponse(response);
        }

        public static async Task<ValidateJobResponse> ValidateJobAsync(this IppClient client, ValidateJobRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            var response = await request.TimeoutExecuteAsync(client, r =>
            {
                // Sends the fidelity flag plus the request's job-attributes group. A non-success
                // status is thrown with an incompatibility message unless the printer supplied its
                // own.
                var msg = Create(IppOperation.ValidateJob, r)
                    .WithAttribute(r.AttributeFidelity);

                msg.Attributes.CopyAttributesFrom(r.AttributeCollection, groupTag: IppAttributeTag.JobAttributes, add: (c, a) => c.Add(a));

                return msg;
            }, cancellationToken).ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {               
                    throw new IppResponseException(response.StatusCode, response, response.GetStatusMessages().FirstOrDefault() ?? "Job attributes are not compatible with printer.");
            }

            return new ValidateJobResponse(response);
        }

        public static async Task<PrintJobResponse> PrintJobAsync(this IppClient client, PrintJobRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The upload gets a longer budget: the retry count becomes period divided by interval,
            // then the period is multiplied by ten. Example: period 30 and interval 5 give 6
            // retries and a period of 300. The values are written back to the request's policy
            // object, so a second call with the same request starts from the enlarged period. The
            // timeout message in TimeoutExecuteAsync also reports the enlarged period.
            request.RequestRetryPolicy.RetryCount = request.RequestRetryPolicy.RetryPeriod / request.RequestRetryPolicy.RetryInterval;
            request.RequestRetryPolicy.RetryPeriod = request.RequestRetryPolicy.RetryPeriod * 10;

            var response = await request.TimeoutExecuteAsync(client, async r =>
            {
                // The stream comes from the request's own factory and is fetched inside the
                // builder. Every attempt therefore gets a new stream rather than one a failed
                // attempt may already have read.
                var stream = await r.DocumentStream(r);
                var msg = Create(IppOperation.PrintJob, r)
                    .WithAttribute(request.AttributeFidelity);
                // The document bytes go out as the message data, alongside the operation and job
                // attributes.
                msg.Data = stream;

                msg.Attributes.CopyAttributesFrom(r.AttributeCollection, groupTag: IppAttributeTag.JobAttributes, add: (c, a) => c.Add(a));

                return msg;
            }, cancellationToken).ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {
                throw new IppResponseException(response.StatusCode, response, response.GetStatusMessages().FirstOrDefault() ?? "Failed to create print job on printer with document stream");
            }

            return new PrintJobResponse(response);
        }

        public static async Task<PrintUriResponse> PrintUriAsync(this IppClient client, PrintUriRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {        
            var response = await request.TimeoutExecuteAsync(client, r =>
            {              
                // Print-URI sends no document data; the printer fetches the document from
                // document-uri. Unlike PrintJobAsync, the retry budget is left as the request set
                // it.
                var msg = Create(IppOperation.PrintUri, r)
                    .WithAttribute(r.AttributeFidelity)
                    .WithAttribute(r.DocumentUri);

                msg.Attributes.CopyAttributesFrom(r.AttributeCollection, groupTag: IppAttributeTag.JobAttributes, add: (c, a) => c.Add(a));

                return msg;

            }, cancellationToken).ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {
                throw new IppResponseException(response.StatusCode, response, response.GetStatusMessages().FirstOrDefault() ?? "Failed to create print job on printer with uri");
            }

            return new PrintUriResponse(response);
        }

        public static async Task<CreateJobResponse> CreateJobAsync(this IppClient client, CreateJobRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            var response = await request.TimeoutExecuteAsync(client, r =>
            {
                // Creates a job without document data; documents are then added with
                // SendDocumentAsync for that job id.
                var msg = Create(IppOperation.CreateJob, r)
                    .WithAttribute(r.AttributeFidelity);

                msg.Attributes.CopyAttributesFrom(r.AttributeCollection, groupTag: IppAttributeTag.JobAttributes, add: (c,a) => c.Add(a));

                return msg;

            }, cancellationToken).ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {
                throw new IppResponseException(response.StatusCode, response, response.GetStatusMessages().FirstOrDefault() ?? "Failed to create print job on printer");
            }

            return new CreateJobResponse(response);
        }

        public static async Task<SendDocumentResponse> SendDocumentAsync(this IppClient client, SendDocumentRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Same retry-budget change as PrintJobAsync, with the same in-place effect on the
            // request.
            request.RequestRetryPolicy.RetryCount = request.RequestRetryPolicy.RetryPeriod / request.RequestRetryPolicy.RetryInterval;
            request.RequestRetryPolicy.RetryPeriod = request.RequestRetryPolicy.RetryPeriod * 10;

            var response = await request.TimeoutExecuteAsync(client, async r =>
            {
                var stream = await r.DocumentStream(r);
                // job-id picks the job made by CreateJobAsync, and last-document tells the printer
                // whether more documents follow.
                var msg = Create(IppOperation.SendDocument, r)
                    .WithAttribute(r.JobId)
                    .WithAttribute(r.LastDocument);
                msg.Data = stream;

                msg.Attributes.CopyAttributesFrom(r.AttributeCollection, groupTag: IppAttributeTag.JobAttributes, add: (c, a) => c.Add(a));

                return msg;
            }, cancellationToken).ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {
                throw new IppResponseException(response.StatusCode, response, response.GetStatusMessages().FirstOrDefault() ?? "Error occured sending document stream to printer.");
            }
            return new SendDocumentResponse(response);
        }

        /// <summary>
        /// Polls job-state and job-state-reasons every RetryInterval seconds. It stops when the job
        /// reaches a terminal state, an error reason appears, isComplete returns true, or
        /// RetryPeriod seconds pass. Terminal states and isComplete return the reported state
        /// without further action. Error reasons, fatal statuses, the deadline and escaping
        /// exceptions first try to cancel the job on the printer.
        /// </summary>
        public static async Task<MonitorJobStatusResponse> MonitorJobAsync(this IppClient client, MonitorJobStatusRequest request, Func<bool> isComplete = null, CancellationToken cancellationToken = new CancellationToken())
        {
            int NextDelay()
            {
                return 2;
            }

            // The printer's first status message wins over the supplied text. With a null raw
            // response, only the supplied text is used.
            MonitorJobStatusResponse CreateResponse(IppResponseMessage rawResponse, JobState jobState, JobStateReasons jobStateReasons, string message = null)
            {
                return new MonitorJobStatusResponse(rawResponse)
                {
                    JobState = jobState,
                    JobStateReasons = jobStateReasons,
                    Message = rawResponse?.GetStatusMessages().FirstOrDefault() ?? message
                };
            }

            async Task<MonitorJobStatusResponse> CancelJobAsync(IppResponseMessage rawResponse, JobState state, JobStateReasons reasons, string message)
            {
                // The cancel request inherits the monitor request's settings through ToRequest,
                // and then gets the job id.
                var cancelRequest = request.ToRequest<CancelJobRequest>();
                cancelRequest.JobId = request.JobId;

                try
                {
                    // If the caller has already cancelled, CancellationToken.None is used so the
                    // cancel request is still sent. A failed cancel is only logged, and the result
                    // built from the arguments is returned either way.
                    var ct = cancellationToken.IsCancellationRequested ? CancellationToken.None : cancellationToken;

                    client.Logger?.LogDebug($"[Job {request.JobId}] Attempt to cancel job on printer");
                    await client.CancelJobAsync(cancelRequest, ct).ConfigureAwait(false);
                }
                catch (IppException ex)
                {
                    client.Logger?.LogError(ex, $"[Job {request.JobId}] Failed to cancel job on printer '{request.PrinterUri}'");
                }

                return CreateResponse(rawResponse, state, reasons, message);
            }

            var delay = NextDelay();

            // Deadline token: it fires after RetryPeriod seconds or when the caller cancels, and
            // only the loop condition reads it. Example: period 60 and interval 5 allow about
            // twelve polls, fewer when polls are slow.
            var linkedTokenCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            linkedTokenCts.CancelAfter(TimeSpan.FromSeconds(request.RequestRetryPolicy.RetryPeriod));

            var getJobAttributesRequest = request.ToRequest<GetJobAttributesRequest>();
            getJobAttributesRequest.JobId = request.JobId;

            // The default never ends monitoring early, leaving the decision to the job state.
            if (isComplete == null)
            {
                isComplete = () => false;
            }

            try
            {
                while (!linkedTokenCts.IsCancellationRequested)
                {
                    GetJobAttributesResponse response;
                    try
                    {
                        // CancellationToken.None lets an in-flight poll finish past the deadline.
                        // The deadline is checked only when the loop comes round again.
                        var jobResponse = await client.GetJobAttributesAsync(getJobAttributesRequest, CancellationToken.None, "job-state", "job-state-reasons").ConfigureAwait(false);

                        response = jobResponse;
                    }
                    catch (IppResponseException ex)
                    {
                        client.Logger?.LogDebug($"[Job {request.JobId}] reported status code {ex.StatusCode}");
                        // Not-found or not-possible means the printer no longer knows the job.
                        // This is reported as Completed, without sending a cancel.
                        if (ex.StatusCode == IppStatusCode.ClientErrorNotFound || ex.StatusCode == IppStatusCode.ClientErrorNotPossible)
                        {
                            client.Logger?.LogDebug($"[Job {request.JobId}] Job has gone away and/or printer has no record of job");                        
                            return CreateResponse(ex.Response, (JobState)IppJobState.Completed, (JobStateReasons)IppJobStateReasons.None, "Job has gone away and/or printer has no record of job");
                        }
                        else if (ex.StatusCode > IppStatusCode.SuccessfulOkConflictingAttributes)
                        {         
                            return await CancelJobAsync(ex.Response, (JobState)IppJobState.Canceled, (JobStateReasons)IppJobStateReasons.None, $"Job canceled by system; error {ex.StatusCode}").ConfigureAwait(false);
                        }

                        client.Logger?.LogDebug($"[Job {request.JobId}] reported status code {ex.StatusCode}");
                        // Remaining codes are treated as a usable answer, and their attributes are
                        // read like a normal reply.
                        response = new GetJobAttributesResponse(ex.Response);
                    }

                    var state = response.Attributes.GetJobState().State;
                    var reasons = response.Attributes.GetJobStateReasons().Reasons;

                    // Checked before the reasons, so a finished job is returned as it is, even if
                    // its reasons list an error.
                    if (state == IppJobState.Aborted || state == IppJobState.Canceled || state == IppJobState.Completed || isComplete())
                    {
                        return CreateResponse(response.RawResponse, (JobState)state, (JobStateReasons)reasons);
                    }
                    // Reason checks run in this order, and the first match wins. Example:
                    // document-format-error together with aborted-by-system is reported as
                    // Canceled with "Job document error", not as Aborted.
                    if (reasons.IsSet(IppJobStateReasons.DocumentAccessError) || reasons.IsSet(IppJobStateReasons.DocumentFormatError) || reasons.IsSet(IppJobStateReasons.DocumentUnprintableError))
                    {
                        return await CancelJobAsync(response.RawResponse, (JobState)IppJobState.Canceled, (JobStateReasons)reasons, "Job document error").ConfigureAwait(false);
                    }
                    if (reasons.IsSet(IppJobStateReasons.ProcessingToStopPoint) || reasons.IsSet(IppJobStateReasons.JobCanceledByUser))
                    {
                        return await CancelJobAsync(response.RawResponse, (JobState)IppJobState.Canceled, (JobStateReasons)reasons, "Job cancel at printer or by user").ConfigureAwait(false);
                    }
                    if (reasons.IsSet(IppJobStateReasons.AbortedBySystem))
                    {
                        // The printer is still told to cancel the job, while the state returned is
                        // Aborted.
                        return await CancelJobAsync(response.RawResponse, (JobState)IppJobState.Aborted, (JobStateReasons)reasons, "Job aborted by system").ConfigureAwait(false);
                    }

                    client.Logger?.LogDebug($"[Job {request.JobId}] Retry monitoring operation in {request.RequestRetryPolicy.RetryInterval}s");
                    // Waits on the caller's token, not the deadline token. A caller cancel during
                    // the wait therefore throws TaskCanceledException, which the catch below
                    // handles.
                    await Task.Delay(TimeSpan.FromSeconds(request.RequestRetryPolicy.RetryInterval), cancellationToken).ConfigureAwait(false);
                    delay = NextDelay();

                    response = null;
                }

                // Deadline reached: the job is cancelled on the printer and reported as Aborted
                // with AbortedBySystem. With no raw response, the timeout text becomes the
                // message.
                return await CancelJobAsync(null, (JobState)IppJobState.Aborted, (JobStateReasons)IppJobStateReasons.AbortedBySystem, "Job aborted by system; timeout").ConfigureAwait(false);
            }
            catch (IppException ex)
            {
                // An IppException escaping the loop is handled like the deadline: it is logged,
                // then the job is cancelled and reported as Aborted.
                client.Logger?.LogError(ex, $"Job monitoring canceled: {ex.StatusCode}, {ex.Message}");

                return await CancelJobAsync(null, (JobState)IppJobState.Aborted, (JobStateReasons)IppJobStateReasons.AbortedBySystem, "Job aborted by system; timeout").ConfigureAwait(false);
            }
            catch (TaskCanceledException ex)
            {
                // The cancel request still goes out here, because CancelJobAsync swaps in
                // CancellationToken.None when the caller's token is already cancelled.
                client.Logger?.LogError(ex, $"Job monitoring canceled due to timeout.");

                return await CancelJobAsync(null, (JobState)IppJobState.Aborted, (JobStateReasons)IppJobStateReasons.AbortedBySystem, "Job aborted by system; timeout").ConfigureAwait(false);
            }
        }
    }
}
