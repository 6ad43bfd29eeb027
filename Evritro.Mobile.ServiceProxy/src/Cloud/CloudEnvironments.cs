/*
 * Two static environment catalogs that are handed to CloudEnvironmentResolver. Entry order
 * matters, because the resolver falls back to the first entry.
 */
using Evritro.Mobile.ServiceProxy.Interfaces;

namespace Evritro.Mobile.ServiceProxy.Cloud;

public static class CloudEnvironments
{
    /// <summary>
    /// This catalog has one public entry, so the resolver can default to US when no setting is
    /// stored.
    /// </summary>
    public static readonly IReadOnlyCollection<ICloudEnvironment> Beacon = new ICloudEnvironment[]
    {
        new PublicCloudEnvironment("US", "Worldwide", "🌎", ".beacon.vendor.example"),
        new InternalCloudEnvironment("beta", "Beta", "β", ".beaconbeta.vendor.example"),
        new InternalCloudEnvironment("alpha", "Alpha", "α", ".beaconalpha.vendor.example"),
        new InternalCloudEnvironment("qa", "QA", "Q", ".qa.aws.vendor.example")
    };
 
    /// <summary>
    /// This catalog has two public entries, so without stored settings the resolver returns null.
    /// Its alpha entry shares Beacon's suffix.
    /// </summary>
    public static readonly IReadOnlyCollection<ICloudEnvironment> HpInsights = new ICloudEnvironment[]
    {
        new PublicCloudEnvironment("US", "Worldwide", "🌎", ".insights.partner.example"),
        new PublicCloudEnvironment("EU", "European Union", "🇪🇺", "-eu.insights.partner.example"),
        new InternalCloudEnvironment("alpha", "Alpha", "α", ".beaconalpha.vendor.example"),
        new InternalCloudEnvironment("qa", "QA", "Q", ".partnerdev.aws.vendor.example")
    };
}
