using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
using System.IO;
namespace Evritro.BillingAccounts.Item.Users.Item {
    /// <summary>
    /// Builds and executes requests for operations under /{customer%2Did}/users/{user%2Demail}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class UserEmailItemRequestBuilder : BaseRequestBuilder {
        /// <summary>The accounts property</summary>
        public global::Evritro.BillingAccounts.Item.Users.Item.Accounts.AccountsRequestBuilder Accounts {
            // These children reuse PathParameters, which already holds both customer-id and
            // user-email.
            get => new global::Evritro.BillingAccounts.Item.Users.Item.Accounts.AccountsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The costJob property</summary>
        public global::Evritro.BillingAccounts.Item.Users.Item.CostJob.CostJobRequestBuilder CostJob {
            get => new global::Evritro.BillingAccounts.Item.Users.Item.CostJob.CostJobRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The getEffectiveBalance property</summary>
        public global::Evritro.BillingAccounts.Item.Users.Item.GetEffectiveBalance.GetEffectiveBalanceRequestBuilder GetEffectiveBalance {
            // Its result is the UserEffectiveBalanceResult model, the user's spendable balance.
            get => new global::Evritro.BillingAccounts.Item.Users.Item.GetEffectiveBalance.GetEffectiveBalanceRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The validateJob property</summary>
        public global::Evritro.BillingAccounts.Item.Users.Item.ValidateJob.ValidateJobRequestBuilder ValidateJob {
            // Posts a CalculateJob and gets back a ValidateJobResult giving cost and CanProceed.
            get => new global::Evritro.BillingAccounts.Item.Users.Item.ValidateJob.ValidateJobRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new UserEmailItemRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public UserEmailItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/{customer%2Did}/users/{user%2Demail}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new UserEmailItemRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public UserEmailItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/{customer%2Did}/users/{user%2Demail}", rawUrl) {
        }
    }
}
#pragma warning restore CS1591
