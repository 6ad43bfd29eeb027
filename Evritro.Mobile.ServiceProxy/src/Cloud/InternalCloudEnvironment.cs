/*
 * A cloud environment whose IsPublic is always false; otherwise it matches the base.
 */
namespace Evritro.Mobile.ServiceProxy.Cloud
{
    public sealed class InternalCloudEnvironment : CloudEnvironment
    {
        public InternalCloudEnvironment(string code, string displayName, string emoji, string dnsSuffix)
            : base(code, false, displayName, emoji, dnsSuffix)
        {
        }
    }
}
