using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Evritro.BillingAccounts.Models {
    // Request body for updating an account. Every property is nullable, and the server ignores a
    // null field rather than clearing it. To clear StartDate, EndDate, HardLimit or SoftLimit,
    // name it in ResetFields. HardLimit and SoftLimit are whole US cents, so 1250 means 12.50
    // dollars.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class UpdateAccount : IParsable {
        /// <summary>A secondary, optional code for the account.</summary>
        public string AccountCode { get; set; }
        /// <summary>The name of the account.</summary>
        public string AccountName { get; set; }
        /// <summary>The UTC DateTimeOffset of the end/right boundary of the billing account.</summary>
        public DateTimeOffset? EndDate { get; set; }
        /// <summary>The upper monetary limit (in US cents) that can be spent against an account</summary>
        public int? HardLimit { get; set; }
        /// <summary>Signifies whether the billing account has been archived. The default value is null.</summary>
        public bool? IsArchived { get; set; }
        /// <summary>Signifies whether an account is enabled. New accounts are created as enabled by default. When an account has been disabled, reenabling will leave the account in a read-only state. The active account will not extend or automatically disable an account. When an account is enabled and read-only, events against the account will proceed and be recorded against the account. The default value is null.</summary>
        public bool? IsEnabled { get; set; }
        /// <summary>Signifies whether a User association to an account qualifies them as being able to share with other users. The default value is null.</summary>
        public bool? IsShared { get; set; }
        /// <summary>When an account is updated, implicity null fields will be ignored. You must specify which fields should be reset. This property is used when optional POST fields are to be set to null. Valid field options include StartDate, EndDate, HardLimit, SoftLimit</summary>
        public List<string> ResetFields { get; set; }
        /// <summary>The warning monetary limit in US cents)</summary>
        public int? SoftLimit { get; set; }
        /// <summary>The UTC DateTimeOffset of the left boundary of the billing account.</summary>
        public DateTimeOffset? StartDate { get; set; }
        /// <summary>The Type of account.</summary>
        public AccountType? Type { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="UpdateAccount"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Evritro.BillingAccounts.Models.UpdateAccount CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is not read. There is no subtype to choose, so the only check is that it is
            // not null.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Evritro.BillingAccounts.Models.UpdateAccount();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The keys must match the JSON property names exactly, including case. An incoming
            // property that is not listed here is dropped, because this class keeps no
            // AdditionalData.
            return new Dictionary<string, Action<IParseNode>> {
                {"accountCode", n => { AccountCode = n.GetStringValue(); } },
                {"accountName", n => { AccountName = n.GetStringValue(); } },
                {"endDate", n => { EndDate = n.GetDateTimeOffsetValue(); } },
                {"hardLimit", n => { HardLimit = n.GetIntValue(); } },
                {"isArchived", n => { IsArchived = n.GetBoolValue(); } },
                {"isEnabled", n => { IsEnabled = n.GetBoolValue(); } },
                {"isShared", n => { IsShared = n.GetBoolValue(); } },
                {"resetFields", n => { ResetFields = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                {"softLimit", n => { SoftLimit = n.GetIntValue(); } },
                {"startDate", n => { StartDate = n.GetDateTimeOffsetValue(); } },
                {"type", n => { Type = n.GetEnumValue<AccountType>(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Every property is handed to the writer, including unset ones. Whether null values
            // reach the wire depends on the writer, and the server treats an omitted field and a
            // null field alike as "leave unchanged".
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteStringValue("accountCode", AccountCode);
            writer.WriteStringValue("accountName", AccountName);
            writer.WriteDateTimeOffsetValue("endDate", EndDate);
            writer.WriteIntValue("hardLimit", HardLimit);
            writer.WriteBoolValue("isArchived", IsArchived);
            writer.WriteBoolValue("isEnabled", IsEnabled);
            writer.WriteBoolValue("isShared", IsShared);
            // This is the only way to clear a limit or date. Putting "HardLimit" here while
            // HardLimit is null removes the limit, whereas leaving HardLimit null alone keeps the
            // current value.
            writer.WriteCollectionOfPrimitiveValues<string>("resetFields", ResetFields);
            writer.WriteIntValue("softLimit", SoftLimit);
            writer.WriteDateTimeOffsetValue("startDate", StartDate);
            writer.WriteEnumValue<AccountType>("type", Type);
        }
    }
}
#pragma warning restore CS1591
