using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
using System.IO;
namespace Evritro.BillingAccounts.Item.Users.Item.CostJob {
    /// <summary>
    /// Builds and executes requests for operations under /{customer%2Did}/users/{user%2Demail}/cost-job
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class CostJobRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new CostJobRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CostJobRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/{customer%2Did}/users/{user%2Demail}/cost-job", pathParameters) {
        }
    }
}
#pragma warning restore CS1591
