using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Evritro.BillingAccounts.Models {
    // Request body for renaming a rate card or replacing its rate lines. Each line is parsed and
    // written through RateLine's own factory and Serialize method.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class UpdateRateCard : IParsable {
        /// <summary>The name of the card</summary>
        public string Name { get; set; }
        /// <summary>A list of rate lines for the rate card shared between events and fax jobs.</summary>
        public List<RateLine> RateLines { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="UpdateRateCard"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Evritro.BillingAccounts.Models.UpdateRateCard CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Always returns a plain UpdateRateCard. The node is only checked for null.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Evritro.BillingAccounts.Models.UpdateRateCard();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // A JSON null or a missing "rateLines" leaves RateLines null, not an empty list.
            // Callers must tell a null list apart from an empty one.
            return new Dictionary<string, Action<IParseNode>> {
                {"name", n => { Name = n.GetStringValue(); } },
                {"rateLines", n => { RateLines = n.GetCollectionOfObjectValues<RateLine>(RateLine.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteStringValue("name", Name);
            // Each RateLine writes itself as a nested object. A null list is passed to the writer
            // unchanged and not replaced by an empty array.
            writer.WriteCollectionOfObjectValues<RateLine>("rateLines", RateLines);
        }
    }
}
#pragma warning restore CS1591
