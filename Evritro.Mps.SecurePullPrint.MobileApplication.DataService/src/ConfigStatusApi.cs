/*
 * Describes a health-check reply: the service's own status plus one per dependency, each with a
 * name, a version, an OK or Error status and an error text.
 */
using System.Collections.Generic;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService
{
    public class StatusCheckResponse
    {
        public ComponentStatus Service { get; set; }

        public List<ComponentStatus> Dependencies { get; set; }
    }

    public class ComponentStatus
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public Status Status { get; set; }
        public string Error { get; set; }
    }

    public enum Status
    {
        OK,
        Error
    }
}
