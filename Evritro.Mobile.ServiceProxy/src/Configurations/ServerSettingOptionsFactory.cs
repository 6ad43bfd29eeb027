/*
 * Builds ServerSettingOptions from the server address and customer id held in secure storage. The
 * identity, mobile data and IPP base URIs are all derived from the server's scheme and authority.
 * The options monitor runs this again after the change token source fires. The name argument is
 * ignored.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Services;
using System.Text.RegularExpressions;

namespace Evritro.Mobile.ServiceProxy.Configurations
{
    public class ServerSettingOptionsFactory : IOptionsFactory<ServerSettingOptions>
    {
        private readonly ISecureStorage _secureStorage;
        private readonly ILogger<ServerSettingOptionsFactory> _logger;

        public ServerSettingOptionsFactory(ISecureStorage secureStorage, ILogger<ServerSettingOptionsFactory> logger)
        {
            _secureStorage = secureStorage;
            _logger = logger;
        }
        private static string GetServerBaseUrl(string serverPath)
        {
            // Strip out any paths with the server address
            var uri = new Uri(serverPath);
            return uri.Scheme + "://" + uri.Authority.TrimEnd('/');
        }

        public ServerSettingOptions Create(string name)
        {
            var serverPath = _secureStorage.GetProperty(ServerSettings.ServerKey);
            _logger.LogDebug("ServerSettingOptionsFactory " + serverPath);
            if (string.IsNullOrWhiteSpace(serverPath))
            {
                _logger.LogDebug("ServerSettingOptionsFactory Empty " + serverPath);
                return new ServerSettingOptions();
            }
            var serverBaseUrl = GetServerBaseUrl(serverPath.Trim());
            
            _logger.LogDebug("ServerSettingOptionsFactory " + serverBaseUrl);
            return new ServerSettingOptions()
            {
                IdentityServiceBaseUri = IdentityServiceBaseUri(new Uri(serverBaseUrl??""), _secureStorage.GetProperty(ServerSettings.CustomerIdKey) ?? Constants.CommonTenant),
                MobileDataServiceBaseUri = new Uri(serverBaseUrl + "/SecurePullPrintMobileDataService"),
                IppServiceBaseUri = new Uri(serverBaseUrl + "/ipp/")
            };
        }

        // Changes the IdentityServiceBaseUri host to use the login host when the hostname
        // begins with api followed by - or .
        private static Uri IdentityServiceBaseUri(Uri identityServiceBaseUri, string customerId)
        {
            // The match is case-insensitive and needs "api" followed by "-" or ".". So
            // "api-eu.x.example" becomes "login-eu.x.example", while "apiary.x.example" stays as
            // it is.
            var hostname = Regex.Replace(identityServiceBaseUri.Host, "(?i)^api(?=[-.])", "login");

            // UriBuilder given only a scheme and host uses that scheme's default port, so any port
            // on the server address is not carried over. The path becomes "/{customerId}".
            var builder = new UriBuilder(identityServiceBaseUri.Scheme, hostname)
            {
                Path = "/" + customerId
            };
            return builder.Uri;
        }
    }
}
