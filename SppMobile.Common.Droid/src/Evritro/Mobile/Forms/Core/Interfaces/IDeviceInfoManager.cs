using Evritro.Mobile.Forms.Core.Model;

namespace Evritro.Mobile.Forms.Core.Interfaces;

/// <summary>
/// Describes this device for its registration with the mobile data service.
/// </summary>
public interface IDeviceInfoManager
{
    /// <summary>
    /// Gets the device's id, platform, model, version, app id, name, form factor, type and push token.
    /// </summary>
    UserDeviceInfo GetUserDeviceInfo();
}
