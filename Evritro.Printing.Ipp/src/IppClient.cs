using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Authentication;
using Evritro.Printing.Ipp.Extensions;
using Evritro.Printing.Ipp.Formatters;
using Evritro.Printing.Ipp.Formatters.Protocol;
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// Sends IPP requests over HttpClient and turns HTTP failures, authentication challenges,
    /// cancellations and exceptions into IPP responses instead of throwing, except for a null
    /// request.
    /// </summary>
    public class IppClient
    {
        /// <summary>
        /// Both dependencies are required; the request writer and response reader start as the
        /// default IPP formatters and can be replaced later.
        /// </summary>
        public IppClient(
            HttpClient client,
            ILogger<IppClient> logger)
        {
            HttpClient = client ?? throw new ArgumentNullException(nameof(client));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            RequestWriter = new IppRequestMessageFormatter();
            ResponseReader = new IppResponseMessageFormatter();
        }

        public Uri BaseAddress
        {
            get => HttpClient.BaseAddress;
            // Setting this changes the BaseAddress of the shared HttpClient, so every caller using
            // that HttpClient sees the new address.
            set => HttpClient.BaseAddress = value
                ?? throw new ArgumentNullException(nameof(value));
        }

        protected HttpClient HttpClient { get; }

        public ILogger Logger { get; }

        /// <summary>
        /// Gets the reference to the HTTP request headers.
        /// </summary>
        public HttpRequestHeaders DefaultHeaders => HttpClient.DefaultRequestHeaders;

        /// <summary>
        /// Gets or sets the default authentication strategy used by the client.
        /// </summary>
        public IAuthenticationProvider DefaultAuthenticationProvider { get; set; }

        private IIppMessageWriter<IppRequestMessage> _requestWriter;
        public IIppMessageWriter<IppRequestMessage> RequestWriter
        {
            get => _requestWriter;
            set => _requestWriter = value
                ?? throw new ArgumentNullException(nameof(value));
        }

        private IIppMessageReader<IppResponseMessage> _responseReader;
        public IIppMessageReader<IppResponseMessage> ResponseReader
        {
            get => _responseReader;
            set => _responseReader = value
                ?? throw new ArgumentNullException(nameof(value));
        }

        /// <summary>
        /// An empty or null string becomes a null URI, which leaves HttpClient to resolve the
        /// request against BaseAddress.
        /// </summary>
        public virtual Task<IppResponseMessage> PostAsync(
            string requestUri,
            IppRequestMessage request,
            IAuthenticationProvider authenticationProvider = null,
            HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead,
            CancellationToken cancellationToken = default)
            => PostAsync(
                CreateUri(requestUri),
                request,
                authenticationProvider,
                completionOption,
                cancellationToken);

        /// <summary>
        /// Send an IPP POST-request.
        /// </summary>
        /// <param name="requestUri">The target URI for the <paramref name="ippRequestMessage"/>.</param>
        /// <param name="ippRequestMessage">An IPP request message.</param>
        /// <param name="authenticationProvider">An authentication provider managing authentication challenges.</param>
        /// <param name="completionOption">The HTTP completion options.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task object representing the asynchronous operation.</returns>
        public virtual async Task<IppResponseMessage> PostAsync(
            Uri requestUri,
            IppRequestMessage ippRequestMessage,
            IAuthenticationProvider authenticationProvider = null,
            HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead,
            CancellationToken cancellationToken = default)
        {
            if (ippRequestMessage == null)
            {
                throw new ArgumentNullException(nameof(ippRequestMessage));
            }

            try
            {
                //
                // IPP uses custom schemes, so we need to make sure that the
                // request URI uses either HTTP or HTTPS (to use the HttpClient-class).
                //
                if (requestUri != null && requestUri.IsAbsoluteUri && requestUri.Scheme != Uri.UriSchemeHttp
                    && requestUri.Scheme != Uri.UriSchemeHttps)
                {
                    var scheme = requestUri.Scheme == "ipps" ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
                    requestUri = new UriBuilder(requestUri) { Scheme = scheme }.Uri;
                }

                var request = new HttpRequestMessage(HttpMethod.Post, requestUri)
                {
                    Content = new IppRequestContent(RequestWriter, ippRequestMessage)
                };

                //
                // Enable chunked transfer encoding if the IPP request has a data stream.
                //
                if (ippRequestMessage.Data != null)
                {
                    // With a document stream the body length is unknown in advance, so chunked
                    // encoding lets the content be written without buffering.
                    request.Headers.TransferEncodingChunked = true;
                }

                //
                // Configure the authentication header if an authentication provider exists.
                //
                if (authenticationProvider == null)
                {
                    // An explicit provider wins; the default is used only when none is passed, and
                    // if both are null no Authorization header is sent.
                    authenticationProvider = DefaultAuthenticationProvider;
                }

                if (authenticationProvider != null)
                {
                    request.Headers.Authorization = await authenticationProvider
                        .GetAuthenticationHeaderAsync(cancellationToken)
                        .ConfigureAwait(false);
                }

                //
                // Set the "Accept"-header to the media type of the response reader.
                //
                request.Headers.TryAddWithoutValidation("Accept", _responseReader.MediaType);

                //
                // Send the request with the specified HTTP completion option.
                //
                var response = await HttpClient.SendAsync(request, completionOption, cancellationToken)
                    .ConfigureAwait(false);

                // Forbidden is checked before the general failure test so it maps to its own IPP
                // status rather than to bad request.
                if (response.StatusCode == HttpStatusCode.Forbidden)
                {
                    return ippRequestMessage.CreateResponse().SetStatus(IppStatusCode.ClientErrorForbidden, response.ReasonPhrase);
                }

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // A 401 becomes an IPP response that carries the server's challenge, so the
                    // caller can retry with credentials.
                    return CreateAuthenticationErrorResponse(response, ippRequestMessage.CreateResponse());
                }

                // Every other non-success HTTP status is reported as an IPP bad request carrying
                // the HTTP reason phrase.
                if (!response.IsSuccessStatusCode)
                {
                    return ippRequestMessage.CreateResponse().SetStatus(IppStatusCode.ClientErrorBadRequest, response.ReasonPhrase);
                }

                //
                // Read the binary response content.
                //
                var stream = await response.Content.ReadAsStreamAsync()
                    .ConfigureAwait(false);

                //
                // Read the IPP response from the binary content.
                //
                var ippResponseMessage = await _responseReader.ReadAsync(stream, cancellationToken)
                    .ConfigureAwait(false);

                // A well-formed IPP reply can still report an authorization failure, so it gets
                // the same challenge handling as an HTTP 401.
                return ippResponseMessage.IsUnauthorized()
                    ? CreateAuthenticationErrorResponse(response, ippResponseMessage)
                    : ippResponseMessage;
            }
            catch (TaskCanceledException)
            {
                //
                // A task cancellation is treated as an HTTP timeout, since there is no
                // reliable way of checking whether the cancellation was caused by a timeout.
                //
                return ippRequestMessage
                    .CreateResponse()
                    .SetStatus(IppStatusCode.ClientErrorTimeout, "Request cancelled due to timeout violation");
            }
            catch (Exception e)
            {
                // Any other failure, including formatter errors, is returned inside the response
                // rather than thrown.
                return ippRequestMessage
                    .CreateResponse()
                    .WithError(e);
            }
        }

        private static Uri CreateUri(string uri)
        {
            return string.IsNullOrEmpty(uri) ? null : new Uri(uri, UriKind.RelativeOrAbsolute);
        }

        /// <summary>
        /// Sets an authentication status on the IPP response and, when the server sent a challenge,
        /// copies it into "uri-authentication-required" unless that attribute is already present.
        /// </summary>
        internal static IppResponseMessage CreateAuthenticationErrorResponse(
            HttpResponseMessage hrm,
            IppResponseMessage irm)
        {
            if (hrm.Headers.WwwAuthenticate.IsNullOrEmpty())
            {
                // Without a WWW-Authenticate challenge the client cannot authenticate, so this is
                // reported as not authorized instead of not authenticated.
                return irm.SetStatus(IppStatusCode.ClientErrorNotAuthorized, hrm.ReasonPhrase);
            }

            // It is recommended that we do not override the Authenticate header if something
            // already has been specified in the response.
            if (irm.Attributes
                    .FindAttribute("uri-authentication-required") != null)
            {
                return irm.SetStatus(IppStatusCode.ClientErrorNotAuthenticated, hrm.ReasonPhrase);
            }

            return irm
                .SetStatus(IppStatusCode.ClientErrorNotAuthenticated, hrm.ReasonPhrase)
                .AddString(
                    IppAttributeTag.Operation,
                    "uri-authentication-required",
                    IppAttributeTag.Keyword,
                    hrm.Headers.WwwAuthenticate.ToString());
        }
    }
}
