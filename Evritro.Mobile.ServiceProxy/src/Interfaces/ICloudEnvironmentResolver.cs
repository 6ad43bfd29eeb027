/*
 * Lists the known cloud environments and gets or sets the selected one.
 */
namespace Evritro.Mobile.ServiceProxy.Interfaces;

public interface ICloudEnvironmentResolver
{
    IReadOnlyCollection<ICloudEnvironment> Environments { get; }
    ICloudEnvironment? Current { get; set; }
}
