/*
 * Chooses the cloud environment in use from the server settings and caches it. When a choice is
 * set explicitly, its code is written back to the settings.
 */
using Evritro.Mobile.ServiceProxy.Interfaces;

namespace Evritro.Mobile.ServiceProxy.Cloud
{
    public sealed class CloudEnvironmentResolver : ICloudEnvironmentResolver
    {
        private readonly IServerSettings _serverSettings;
        private ICloudEnvironment? _cloudEnvironment;

        public CloudEnvironmentResolver(
            IReadOnlyCollection<ICloudEnvironment> cloudEnvironments,
            IServerSettings serverSettings
        )
        {
            Environments = cloudEnvironments ?? throw new ArgumentNullException(nameof(cloudEnvironments));
            _serverSettings = serverSettings ?? throw new ArgumentNullException(nameof(serverSettings));
        }

        public IReadOnlyCollection<ICloudEnvironment> Environments { get; }

        public ICloudEnvironment? Current
        {
            // A null result is not cached, so each read tries again.
            get => _cloudEnvironment ?? (_cloudEnvironment = DetermineCloudEnvironmentFromSettings());

            set
            {
                _cloudEnvironment = value;
                _serverSettings.CloudEnvironment = _cloudEnvironment?.Code;
            }
        }

        private ICloudEnvironment? DetermineCloudEnvironmentFromSettings()
        {
            if (_serverSettings.CloudEnvironment.IsPresent())
            {
                // The code must match exactly and case-sensitively; an unknown code falls back to
                // the first entry.
                return Environments.FirstOrDefault(e => e.Code == _serverSettings.CloudEnvironment)
                       ?? Environments.First();
            }

            if (_serverSettings.Server.IsPresent())
            {
                // The longest matching suffix wins. For example, "api-eu.insights.partner.example"
                // contains both HpInsights public suffixes, and the EU one is longer.
                return Environments
                    .Where(e => _serverSettings.Server!.Contains(e.DnsSuffix))
                    .OrderByDescending(x => x.DnsSuffix.Length).ToList()
                    .FirstOrDefault()
                    ?? Environments.First();
            }

            // A default is possible only when there is exactly one public entry, and the default
            // is the collection's first entry. Beacon gives US; HpInsights gives null.
            return Environments.Count(e => e.IsPublic) != 1 ? null : Environments.First();
        }
    }
}
