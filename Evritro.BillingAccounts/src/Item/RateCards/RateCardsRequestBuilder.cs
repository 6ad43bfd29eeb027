using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
using System.IO;
namespace Evritro.BillingAccounts.Item.RateCards {
    /// <summary>
    /// Builds and executes requests for operations under /{customer%2Did}/rate-cards
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class RateCardsRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new RateCardsRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public RateCardsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/{customer%2Did}/rate-cards", pathParameters) {
        }
    }
}
#pragma warning restore CS1591
