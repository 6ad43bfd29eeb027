/*
 * Builds a Polly policy that retries a call while the response's status code equals either of two
 * values, waiting RetryInterval seconds between tries, and the whole run is capped by a
 * RetryPeriod-second timeout.
 */
using System;
using Evritro.Printing.Ipp.Message;
using Polly;
using Polly.Timeout;

namespace Evritro.Printing.Ipp.ActionMessages
{
    public class RequestRetryPolicy
    {
        private IAsyncPolicy<IppResponseMessage> _retryPolicy;

        public virtual int? RetryCount { get; set; }
        public virtual int RetryInterval { get; set; } = 5;
        public virtual int RetryPeriod { get; set; } = 60;

        protected AsyncTimeoutPolicy TimeoutPolicy =>
            Policy.TimeoutAsync(TimeSpan.FromSeconds(RetryPeriod));

        /// <summary>
        /// Without RetryCount, the number of retries is RetryPeriod / RetryInterval by integer
        /// division; the defaults 60 / 5 give 12. RetryInterval must then be nonzero.
        /// </summary>
        protected IAsyncPolicy<IppResponseMessage> ActionPolicy =>
            Policy
                .HandleResult<IppResponseMessage>(ServiceBusyError)
                .WaitAndRetryAsync(
                    RetryCount ?? RetryPeriod / RetryInterval,
                    retryAttempt => TimeSpan.FromSeconds(RetryInterval));

        /// <summary>
        /// Built on first access and cached, so later changes to the settings have no effect.
        /// </summary>
        internal IAsyncPolicy<IppResponseMessage> RetryPolicy =>
            _retryPolicy ??= TimeoutPolicy.WrapAsync(ActionPolicy);

        protected virtual bool ServiceBusyError(IppResponseMessage response)
        {
            return (ushort) response.StatusCode == 0x507 || (ushort) response.StatusCode == 0x502;
        }
    }
}
