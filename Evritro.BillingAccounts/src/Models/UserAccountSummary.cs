using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Evritro.BillingAccounts.Models {
    // An Account extended with per-user figures. Unlike the other models, it keeps unknown JSON
    // properties in AdditionalData and writes them back out when serialized.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class UserAccountSummary : Account, IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The balance available to the user across all their associations. EffectiveBalance = MIN(AccountBalance, MIN(OrgBalance)) where AccountBalance is the available balance on the specified resource and OrgBalance is the lowest available balance in the resource organization chain.</summary>
        public decimal? EffectiveBalance { get; set; }
        /// <summary>Signifies whether the User is directly associated to this account.</summary>
        public bool? IsDirectlyAssociated { get; set; }
        /// <summary>Amount pending (reserved for unsent) or used for this accounts lifetime</summary>
        public decimal? UsedBalance { get; set; }
        /// <summary>
        /// Instantiates a new userAccountSummary and sets the default values.
        /// </summary>
        public UserAccountSummary() : base() {
            // AdditionalData starts as an empty dictionary rather than null, so the parser and
            // WriteAdditionalData can use it straight away.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="UserAccountSummary"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static new global::Evritro.BillingAccounts.Models.UserAccountSummary CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Declared "new" to hide Account's factory. A list typed as UserAccountSummary
            // therefore builds this subclass, not the base Account.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Evritro.BillingAccounts.Models.UserAccountSummary();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public override IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The base deserializers are copied first and these three keys are added after them.
            // If a key repeated a base key, the collection initializer's Add would throw.
            return new Dictionary<string, Action<IParseNode>>(base.GetFieldDeserializers()) {
                {"effectiveBalance", n => { EffectiveBalance = n.GetDecimalValue(); } },
                {"isDirectlyAssociated", n => { IsDirectlyAssociated = n.GetBoolValue(); } },
                {"usedBalance", n => { UsedBalance = n.GetDecimalValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public override void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            // The base Account fields are written first and the subclass fields after them,
            // keeping all of them in one JSON object.
            base.Serialize(writer);
            writer.WriteDecimalValue("effectiveBalance", EffectiveBalance);
            writer.WriteBoolValue("isDirectlyAssociated", IsDirectlyAssociated);
            writer.WriteDecimalValue("usedBalance", UsedBalance);
            // Written last, so unknown properties kept from a read are sent back unchanged.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS1591
