/*
 * Tells the options system to rebuild ServerSettingOptions whenever any secure storage property
 * changes, whatever the key. The subscription is made in the constructor and lasts as long as this
 * singleton.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Interfaces;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;

namespace Evritro.Mobile.ServiceProxy.Configurations
{
    public class ServerSettingOptionsChangeTokenSource : IOptionsChangeTokenSource<ServerSettingOptions>
    {
        private readonly ILogger<ServerSettingOptionsChangeTokenSource> _logger;
        private ConfigurationReloadToken _reloadToken = new();

        public ServerSettingOptionsChangeTokenSource(ISecureStorage secureStorage, ILogger<ServerSettingOptionsChangeTokenSource> logger)
        {
            _logger = logger;
            secureStorage.OnPropertyChange(OnSecureStoragePropertyChange);
        }

        public IChangeToken GetChangeToken()
        {
            return _reloadToken;
        }

        protected void OnReload()
        {
            _logger.LogDebug("ServerSettingOptionsChangeTokenSource OnReload");

            // The fresh token is installed before the old one fires. Listeners that re-register
            // during the callback therefore attach to the new token and catch the next change.
            var previousToken = Interlocked.Exchange(ref _reloadToken, new ConfigurationReloadToken());
            previousToken.OnReload();
        }
        
        private void OnSecureStoragePropertyChange(string key)
        {
            OnReload();
        }
        /// <summary>
        /// An empty name makes these tokens apply to the default, unnamed options instance.
        /// </summary>
        public string Name => string.Empty;
    }
}
