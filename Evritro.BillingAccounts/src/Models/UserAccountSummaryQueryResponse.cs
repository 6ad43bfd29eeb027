using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Evritro.BillingAccounts.Models {
    // One page of user account summaries. With StartIndex 40 and ItemsPerPage 20, this page holds
    // items 40 to 59 of TotalResults.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class UserAccountSummaryQueryResponse : IParsable {
        /// <summary>Amount of items returned (at once - i.e. page size) i.e. value of $top from the OData query</summary>
        public int? ItemsPerPage { get; set; }
        /// <summary>The results returned from the OData query</summary>
        public List<UserAccountSummary> Resources { get; set; }
        /// <summary>Starting index of the query in the database i.e. value of $skip from the OData query</summary>
        public int? StartIndex { get; set; }
        /// <summary>Count of the amount of items in the database (excludes paging) for the query</summary>
        public long? TotalResults { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="UserAccountSummaryQueryResponse"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Evritro.BillingAccounts.Models.UserAccountSummaryQueryResponse CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is only checked for null. There is no discriminator to read.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Evritro.BillingAccounts.Models.UserAccountSummaryQueryResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Each element of "resources" is built through UserAccountSummary's factory, so extra
            // properties on an element go into that element's AdditionalData.
            return new Dictionary<string, Action<IParseNode>> {
                {"itemsPerPage", n => { ItemsPerPage = n.GetIntValue(); } },
                {"resources", n => { Resources = n.GetCollectionOfObjectValues<UserAccountSummary>(UserAccountSummary.CreateFromDiscriminatorValue)?.AsList(); } },
                {"startIndex", n => { StartIndex = n.GetIntValue(); } },
                {"totalResults", n => { TotalResults = n.GetLongValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteIntValue("itemsPerPage", ItemsPerPage);
            writer.WriteCollectionOfObjectValues<UserAccountSummary>("resources", Resources);
            writer.WriteIntValue("startIndex", StartIndex);
            // TotalResults is a long while the paging fields are int, so the total count can go
            // beyond int range even though the page values cannot.
            writer.WriteLongValue("totalResults", TotalResults);
        }
    }
}
#pragma warning restore CS1591
