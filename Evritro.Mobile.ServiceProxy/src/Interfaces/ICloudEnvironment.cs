/*
 * Describes a selectable cloud environment and builds service endpoint URLs from its DNS suffix.
 */
namespace Evritro.Mobile.ServiceProxy.Interfaces
{
    public interface ICloudEnvironment
    {
        string Code { get; }
        bool IsPublic { get; }
        string DisplayName { get; }

        string EmojiFlag { get; }
        string DnsSuffix { get; }

        string ServiceEndpoint(string hostname, string scheme = "https");
    }
}
