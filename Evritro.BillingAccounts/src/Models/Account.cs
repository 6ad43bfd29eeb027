using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Evritro.BillingAccounts.Models {
    // A billing account as the service returns it. HardLimit and SoftLimit are whole US cents, as
    // in UpdateAccount. UserAccountSummary and JobAccountSummary extend it.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class Account : IParsable {
        /// <summary>A secondary, optional code for the account.</summary>
        public string AccountCode { get; set; }
        /// <summary>The name of the account.</summary>
        public string AccountName { get; set; }
        /// <summary>The UTC DateTimeOffset of the end/right boundary of the billing account.</summary>
        public DateTimeOffset? EndDate { get; set; }
        /// <summary>The upper monetary limit (in US cents) that can be spent against an account</summary>
        public int? HardLimit { get; set; }
        /// <summary>Identifier for a billing account.</summary>
        public Guid? Id { get; set; }
        /// <summary>Whether the user may not charge jobs to this account.</summary>
        public bool? Restricted { get; set; }
        /// <summary>The warning monetary limit in US cents)</summary>
        public int? SoftLimit { get; set; }
        /// <summary>The UTC DateTimeOffset of the left boundary of the billing account.</summary>
        public DateTimeOffset? StartDate { get; set; }
        /// <summary>
        /// Instantiates a new account and sets the default values.
        /// </summary>
        public Account() {
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="Account"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Evritro.BillingAccounts.Models.Account CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Evritro.BillingAccounts.Models.Account();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"accountCode", n => { AccountCode = n.GetStringValue(); } },
                {"accountName", n => { AccountName = n.GetStringValue(); } },
                {"endDate", n => { EndDate = n.GetDateTimeOffsetValue(); } },
                {"hardLimit", n => { HardLimit = n.GetIntValue(); } },
                {"id", n => { Id = n.GetGuidValue(); } },
                {"restricted", n => { Restricted = n.GetBoolValue(); } },
                {"softLimit", n => { SoftLimit = n.GetIntValue(); } },
                {"startDate", n => { StartDate = n.GetDateTimeOffsetValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteStringValue("accountCode", AccountCode);
            writer.WriteStringValue("accountName", AccountName);
            writer.WriteDateTimeOffsetValue("endDate", EndDate);
            writer.WriteIntValue("hardLimit", HardLimit);
            writer.WriteGuidValue("id", Id);
            writer.WriteBoolValue("restricted", Restricted);
            writer.WriteIntValue("softLimit", SoftLimit);
            writer.WriteDateTimeOffsetValue("startDate", StartDate);
        }
    }
}
#pragma warning restore CS1591
