using Microsoft.Kiota.Abstractions.Serialization;
using System;
namespace Evritro.BillingAccounts.Models {
    // The account that validate-job checked the job against. It reads and writes the Account
    // fields.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class JobAccountSummary : Account, IParsable {
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="JobAccountSummary"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static new global::Evritro.BillingAccounts.Models.JobAccountSummary CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Evritro.BillingAccounts.Models.JobAccountSummary();
        }
    }
}
#pragma warning restore CS1591
