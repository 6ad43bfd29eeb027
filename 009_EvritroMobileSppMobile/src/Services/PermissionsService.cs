using System.Threading.Tasks;
using Evritro.Mobile.SppMobile.Interfaces;
using Microsoft.Maui.ApplicationModel;

namespace Evritro.Mobile.SppMobile.Services
{
    /// <summary>
    /// Hands permission checks and requests on to the platform through MAUI's Permissions.
    /// </summary>
    public class PermissionsService : IPermissions
    {
        public Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            return Permissions.CheckStatusAsync<TPermission>();
        }

        public Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            return Permissions.RequestAsync<TPermission>();
        }
    }
}
