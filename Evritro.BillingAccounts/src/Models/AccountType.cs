using System.Runtime.Serialization;
using System;
namespace Evritro.BillingAccounts.Models {
    // The Type of account. No file names a value yet, so a type read from the service parses to
    // null until its values are added here.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public enum AccountType
    #pragma warning restore CS1591
    {
    }
}
