using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
using System.IO;
namespace Evritro.BillingAccounts.Item.Users.Enable {
    /// <summary>
    /// Builds and executes requests for operations under /{customer%2Did}/users/enable
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class EnableRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new EnableRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public EnableRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/{customer%2Did}/users/enable", pathParameters) {
        }
    }
}
#pragma warning restore CS1591
