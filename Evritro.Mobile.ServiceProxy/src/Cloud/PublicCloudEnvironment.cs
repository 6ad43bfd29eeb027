/*
 * A cloud environment whose IsPublic is always true; otherwise it matches the base.
 */
namespace Evritro.Mobile.ServiceProxy.Cloud
{
    public sealed class PublicCloudEnvironment : CloudEnvironment
    {
        public PublicCloudEnvironment(string code, string displayName, string emoji, string dnsSuffix)
            : base(code, true, displayName, emoji, dnsSuffix)
        {
        }
    }
}
