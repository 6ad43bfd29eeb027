/*
 * Holds the service name, which is reused as the config key and the URL base path; BaseUrl appends
 * it to a fixed host and strips any trailing slashes.
 */
namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService
{
    public static class Constants
    {
        public const string ServiceName = "SecurePullPrintMobileDataService";

        public const string ConfigKey = ServiceName;

        public const string BasePath = ServiceName;

        public static readonly string BaseUrl = ("http://secure-pullprint-mobile-api/" + BasePath).TrimEnd('/');
    }
}
