using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Evritro.BillingAccounts.Models {
    // The reply from validate-job. It gives the job's cost, whether it can proceed, and the
    // account summary that was checked.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class ValidateJobResult : IParsable {
        /// <summary>An account to return</summary>
        public global::Evritro.BillingAccounts.Models.JobAccountSummary Account { get; set; }
        /// <summary>
        /// Null when the server leaves the field out. Do not treat null as false.
        /// </summary>
        public bool? CanProceed { get; set; }
        /// <summary>
        /// Decimal, unlike the int cents in UpdateAccount, so the two cannot be compared without
        /// checking their units.
        /// </summary>
        public decimal? Cost { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="ValidateJobResult"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Evritro.BillingAccounts.Models.ValidateJobResult CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Only the null check is performed. The instance starts empty and is filled from
            // GetFieldDeserializers.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Evritro.BillingAccounts.Models.ValidateJobResult();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // "account" is parsed through JobAccountSummary's factory, not Account's.
            return new Dictionary<string, Action<IParseNode>> {
                {"account", n => { Account = n.GetObjectValue<global::Evritro.BillingAccounts.Models.JobAccountSummary>(global::Evritro.BillingAccounts.Models.JobAccountSummary.CreateFromDiscriminatorValue); } },
                {"canProceed", n => { CanProceed = n.GetBoolValue(); } },
                {"cost", n => { Cost = n.GetDecimalValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::Evritro.BillingAccounts.Models.JobAccountSummary>("account", Account);
            writer.WriteBoolValue("canProceed", CanProceed);
            writer.WriteDecimalValue("cost", Cost);
        }
    }
}
#pragma warning restore CS1591
