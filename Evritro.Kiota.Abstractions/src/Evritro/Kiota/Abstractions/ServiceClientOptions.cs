/*
 * Base for per-service client settings: the constructor fixes a name, config key and base URL, and
 * subclasses supply the product prefix and SDK version.
 */
using System;

namespace Evritro.Kiota.Abstractions
{
    public abstract class ServiceClientOptions
    {
        public const string SdkVersionHeaderName = "X-CLIENT-SDK-VERSION";
        /// <summary>
        /// Has four placeholders, {0} through {3}, so formatting it needs four arguments.
        /// </summary>
        public const string SdkVersionValueFormatString = "{0}-dotnet-core/{1}.{2}.{3}";

        public abstract string ProductPrefix { get; }

        public abstract string SdkVersion { get; }

        protected ServiceClientOptions(string name, string configKey, string baseUrl)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            ConfigKey = configKey ?? throw new ArgumentNullException(nameof(configKey));
            BaseUrl = baseUrl ?? throw new ArgumentNullException(nameof(baseUrl));
        }

        public string Name { get; }

        public string ConfigKey { get; }

        /// <summary>
        /// Can be reassigned after construction; only the constructor rejects null.
        /// </summary>
        public string BaseUrl { get; set; }

    }

}
