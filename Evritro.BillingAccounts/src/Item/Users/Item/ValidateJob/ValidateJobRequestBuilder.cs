using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
namespace Evritro.BillingAccounts.Item.Users.Item.ValidateJob {
    /// <summary>
    /// Builds and executes requests for operations under /{customer%2Did}/users/{user%2Demail}/validate-job
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class ValidateJobRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new ValidateJobRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ValidateJobRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/{customer%2Did}/users/{user%2Demail}/validate-job", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new ValidateJobRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ValidateJobRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/{customer%2Did}/users/{user%2Demail}/validate-job", rawUrl) {
        }
        /// <summary>
        /// Post a job to the billing platform to check what the effective balance will be after the job has submitted.
        /// </summary>
        /// <returns>A <see cref="global::Evritro.BillingAccounts.Models.ValidateJobResult"/></returns>
        /// <exception cref="global::Evritro.BillingAccounts.Models.ProblemDetails">When receiving a 400 status code</exception>
        /// <exception cref="global::Evritro.BillingAccounts.Models.ProblemDetails">When receiving a 500 status code</exception>
        /// <exception cref="global::Evritro.BillingAccounts.Models.ProblemDetails">When receiving a failure status code</exception>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Evritro.BillingAccounts.Models.ValidateJobResult> PostAsync(global::Evritro.BillingAccounts.Models.CalculateJob body, Action<RequestConfiguration<DefaultQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // A null body throws before any request is built or sent.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // Building the request is kept in ToPostRequestInformation, so a caller can build the
            // same request without sending it.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // 400 and 500 are mapped explicitly, and "XXX" catches every other failure status. All
            // of them are thrown as ProblemDetails, so callers only need to catch that one type.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"400", global::Evritro.BillingAccounts.Models.ProblemDetails.CreateFromDiscriminatorValue},
                {"500", global::Evritro.BillingAccounts.Models.ProblemDetails.CreateFromDiscriminatorValue},
                {"XXX", global::Evritro.BillingAccounts.Models.ProblemDetails.CreateFromDiscriminatorValue},
            };
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, which avoids deadlocks when callers block on the task.
            return await RequestAdapter.SendAsync<global::Evritro.BillingAccounts.Models.ValidateJobResult>(requestInfo, global::Evritro.BillingAccounts.Models.ValidateJobResult.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Post a job to the billing platform to check what the effective balance will be after the job has submitted.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::Evritro.BillingAccounts.Models.CalculateJob body, Action<RequestConfiguration<DefaultQueryParameters>> requestConfiguration = default) {
            // Checked here as well, because this method is public and can be called directly.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // The caller's configuration is applied before the defaults. Because TryAdd will not
            // replace an existing header, an Accept header set by the caller wins.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized as JSON using the serialization writer from the adapter.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::Evritro.BillingAccounts.Item.Users.Item.ValidateJob.ValidateJobRequestBuilder"/></returns>
        public global::Evritro.BillingAccounts.Item.Users.Item.ValidateJob.ValidateJobRequestBuilder WithUrl(string rawUrl) {
            // The new builder keeps only the adapter. Path parameters are dropped and the raw URL
            // is used as given.
            return new global::Evritro.BillingAccounts.Item.Users.Item.ValidateJob.ValidateJobRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Post a job to the billing platform to check what the effective balance will be after the job has submitted.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        #pragma warning disable CS1591
        public class ValidateJobRequestBuilderPostRequestConfiguration : RequestConfiguration<DefaultQueryParameters> {
        }
        #pragma warning restore CS1591
    }
}
#pragma warning restore CS1591
