using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
using System.IO;
namespace Evritro.BillingAccounts.Item {
    /// <summary>
    /// Builds and executes requests for operations under /{customer%2Did}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class CustomerItemRequestBuilder : BaseRequestBuilder {
        /// <summary>The accounts property</summary>
        public global::Evritro.BillingAccounts.Item.Accounts.AccountsRequestBuilder Accounts {
            // Each access builds a new builder that shares this builder's path parameters, so
            // customer-id carries through to the child path.
            get => new global::Evritro.BillingAccounts.Item.Accounts.AccountsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The activities property</summary>
        public global::Evritro.BillingAccounts.Item.Activities.ActivitiesRequestBuilder Activities {
            get => new global::Evritro.BillingAccounts.Item.Activities.ActivitiesRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The rateCards property</summary>
        public global::Evritro.BillingAccounts.Item.RateCards.RateCardsRequestBuilder RateCards {
            // Like the other children, this gets the same PathParameters reference. A child adds
            // its own key to a copy, never to this dictionary.
            get => new global::Evritro.BillingAccounts.Item.RateCards.RateCardsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The users property</summary>
        public global::Evritro.BillingAccounts.Item.Users.UsersRequestBuilder Users {
            // Leads to the users collection. Index it by email to reach one user.
            get => new global::Evritro.BillingAccounts.Item.Users.UsersRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new CustomerItemRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CustomerItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/{customer%2Did}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new CustomerItemRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CustomerItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/{customer%2Did}", rawUrl) {
        }
    }
}
#pragma warning restore CS1591
