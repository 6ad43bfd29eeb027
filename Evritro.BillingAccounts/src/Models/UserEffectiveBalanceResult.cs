using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Evritro.BillingAccounts.Models {
    // The reply from the effective-balance request. It pairs an account with the balance the user
    // can actually spend, which may be lower than that account's own balance.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class UserEffectiveBalanceResult : IParsable {
        /// <summary>An account to return</summary>
        public global::Evritro.BillingAccounts.Models.Account Account { get; set; }
        /// <summary>The users effective balance</summary>
        public decimal? EffectiveBalance { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="UserEffectiveBalanceResult"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Evritro.BillingAccounts.Models.UserEffectiveBalanceResult CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is not read beyond the null check, so a subtype sent for "account" would
            // still be parsed as a plain Account.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Evritro.BillingAccounts.Models.UserEffectiveBalanceResult();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // "account" is parsed through Account's factory. A missing or null property leaves
            // Account null.
            return new Dictionary<string, Action<IParseNode>> {
                {"account", n => { Account = n.GetObjectValue<global::Evritro.BillingAccounts.Models.Account>(global::Evritro.BillingAccounts.Models.Account.CreateFromDiscriminatorValue); } },
                {"effectiveBalance", n => { EffectiveBalance = n.GetDecimalValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            // Account writes itself as a nested object under "account".
            writer.WriteObjectValue<global::Evritro.BillingAccounts.Models.Account>("account", Account);
            writer.WriteDecimalValue("effectiveBalance", EffectiveBalance);
        }
    }
}
#pragma warning restore CS1591
