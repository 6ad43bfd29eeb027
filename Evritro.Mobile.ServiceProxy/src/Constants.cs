namespace Evritro.Mobile.ServiceProxy;

public static class Constants
{
    /// <summary>
    /// Tenant path used for the identity address when no customer id is stored.
    /// </summary>
    public const string CommonTenant = "common";
    /// <summary>
    /// This is the registration version that we will restrict registrations from versions below this
    /// they will receive an error messages.
    /// </summary>
    public const string MinimumRegistrationVersion = "1.0.71";
    /// <summary>
    /// Minimum Registration KeyValue entry key
    /// </summary>
   public const string MinimumRegistrationVersionKey = "minimum_registration_version";

   /// <summary>
   /// this is the key that will be used to decide if the notification is a custom message about the job
   /// exceeding the account balance
   /// </summary>
   public const string NotificationJobIdKey = "PrintJobAccountLimitExceededJobId";
}
