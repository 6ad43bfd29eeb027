/*
 * Base for a region or stage the app can target. It holds the code, the public flag, the labels
 * and the DNS suffix, and builds service URLs by appending that suffix to a service name.
 */
using Evritro.Mobile.ServiceProxy.Interfaces;

namespace Evritro.Mobile.ServiceProxy.Cloud
{
    public abstract class CloudEnvironment : ICloudEnvironment
    {
        protected CloudEnvironment(
            string code,
            bool isPublic,
            string displayName,
            string emoji,
            string dnsSuffix
        )
        {
            Code = code;
            IsPublic = isPublic;
            DisplayName = displayName;
            EmojiFlag = emoji;
            DnsSuffix = dnsSuffix;
        }

        public string Code { get; }
        public bool IsPublic { get; }
        public string DisplayName { get; }
        public string EmojiFlag { get; set; }
        public string DnsSuffix { get; }
        public string ServiceEndpoint(string serviceName, string scheme = "https")
        {
            return (scheme + "://" + serviceName + DnsSuffix).RemoveTrailingSlash();
        }

        public override string ToString()
        {
            return $"{Code}: {IsPublic}: {DisplayName}: {DnsSuffix}";
        }
    }
}
