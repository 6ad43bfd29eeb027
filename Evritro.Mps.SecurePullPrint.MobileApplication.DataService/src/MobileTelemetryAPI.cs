/*
 * Carries telemetry from the mobile app in two shapes: a typed request naming one event from
 * EventSinks, and a raw request carrying a free-form metrics dictionary. Both share the same
 * customer, source and OS identification fields.
 */
using System.Collections.Generic;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService
{
    public class MobileTelemetryRequest
    {
        public string CustomerId { get; set; }
        public string Source { get; set; }
        public string SourceVersion { get; set; }
        public EventSinks Event { get; set; }
        public string SourceOs { get; set; }
        public string SourceOsVersion { get; set; }
    }

    public class MobileTelemetryRawRequest
    {
        public string CustomerId { get; set; }
        public string Source { get; set; }
        public string SourceVersion { get; set; }
        /// <summary>
        /// Keys and values are not constrained by this type.
        /// </summary>
        public IDictionary<string, object> Metrics { get; set; }
        public string SourceOs { get; set; }
        public string SourceOsVersion { get; set; }
    }
    public enum EventSinks
    {
        AppOpen,
        PrintAll,
        Print,
        Review,
        Delete
    }
}
