using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
using System.IO;
namespace Evritro.BillingAccounts.Item.Users {
    /// <summary>
    /// Builds and executes requests for operations under /{customer%2Did}/users
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class UsersRequestBuilder : BaseRequestBuilder {
        /// <summary>Enables an account for use - i.e. the opposite of the mark for termination endpoint</summary>
        public global::Evritro.BillingAccounts.Item.Users.Enable.EnableRequestBuilder Enable {
            // Gets the same path parameters unchanged, so no user email is needed at this level.
            get => new global::Evritro.BillingAccounts.Item.Users.Enable.EnableRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Gets an item from the Evritro.BillingAccounts.item.users.item collection
        /// </summary>
        /// <param name="position">Email address of the user.</param>
        /// <returns>A <see cref="global::Evritro.BillingAccounts.Item.Users.Item.UserEmailItemRequestBuilder"/></returns>
        public global::Evritro.BillingAccounts.Item.Users.Item.UserEmailItemRequestBuilder this[string position] {
            // The dictionary is copied before the email is added. Adding to PathParameters itself
            // would leak one user's email into this builder and later siblings.
            get {
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // The key must match the "{user%2Demail}" placeholder in the child's URL template,
                // or the email is never put into the URL.
                urlTplParams.Add("user%2Demail", position);
                return new global::Evritro.BillingAccounts.Item.Users.Item.UserEmailItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new UsersRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public UsersRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/{customer%2Did}/users", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new UsersRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public UsersRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/{customer%2Did}/users", rawUrl) {
        }
    }
}
#pragma warning restore CS1591
