/*
 * Service base addresses built by ServerSettingOptionsFactory; all stay null when no server is
 * stored.
 */
namespace Evritro.Mobile.ServiceProxy.Configurations
{
    public class ServerSettingOptions
    {
        public Uri? IdentityServiceBaseUri { get; set; }
        public Uri? MobileDataServiceBaseUri { get; set; }
        public Uri? IppServiceBaseUri { get; set; }
    }
}
