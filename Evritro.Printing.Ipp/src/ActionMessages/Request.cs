/*
 * Request holds the settings every IPP operation request shares: protocol version, authentication
 * provider, printer URI, requesting user name and attributes. The copy constructor and ToRequest
 * move these settings into another request type. Each instance owns its own retry policy, which
 * WithOperationRetry tunes in place.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Authentication;
using Evritro.Printing.Ipp.Constants;
using Evritro.Printing.Ipp.Standard.Operation;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class Request
    {
        public Request()
        {
        }

        /// <summary>
        /// Copies the five settings one by one, so the source and the copy share the same
        /// authentication provider instance. The retry policy is not copied and starts at its
        /// defaults.
        /// </summary>
        public Request(Request other)
        {
            Version = other.Version;
            AuthenticationProvider = other.AuthenticationProvider;

            PrinterUri = other.PrinterUri;
            RequestingUsername = other.RequestingUsername;
            AttributeCollection = other.AttributeCollection;
        }

        public Version Version { get; set; } = CompatibilityVersion.CompatibilityVersion11;

        public IAuthenticationProvider AuthenticationProvider { get; set; } = new DefaultAuthenticationProvider();

        public PrinterUri PrinterUri { get; set; }

        public RequestingUserName RequestingUsername { get; set; }

        public IppAttributeCollection AttributeCollection { get; set; }

        public virtual RequestRetryPolicy RequestRetryPolicy { get; } = new RequestRetryPolicy();

        /// <summary>
        /// Does the same copy as the constructor, but the target type needs a parameterless
        /// constructor, and the retry settings again stay at their defaults.
        /// </summary>
        public T ToRequest<T>() where T : Request, new()
        {
            return new T
            {
                Version = Version,
                AuthenticationProvider = AuthenticationProvider,
                PrinterUri = PrinterUri,
                RequestingUsername = RequestingUsername,
                AttributeCollection = AttributeCollection
            };
        }

        /// <summary>
        /// A null argument keeps the current value. Call this before the policy's RetryPolicy is
        /// first used, because that policy is cached.
        /// </summary>
        public Request WithOperationRetry(int? retryPeriod = default, int? retryInterval = default)
        {
            if (retryPeriod.HasValue) RequestRetryPolicy.RetryPeriod = retryPeriod.Value;
            if (retryInterval.HasValue) RequestRetryPolicy.RetryInterval = retryInterval.Value;

            return this;
        }
    }
}
