using System;
using System.Threading.Tasks;
using Evritro.Mobile.SppMobile.Interfaces;
using Microsoft.Maui.ApplicationModel;

namespace Evritro.Mobile.SppMobile.Services
{
    /// <summary>
    /// Hands permission checks and requests on to the platform through MAUI's Permissions. A host
    /// without a platform permission service (plain net10.0, the device stand-in) asks the user
    /// for nothing and has granted everything.
    /// </summary>
    public class PermissionsService : IPermissions
    {
        public Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            return Platform(Permissions.CheckStatusAsync<TPermission>);
        }

        public Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            return Platform(Permissions.RequestAsync<TPermission>);
        }

        private static Task<PermissionStatus> Platform(Func<Task<PermissionStatus>> call)
        {
            try
            {
                return call();
            }
            catch (NotImplementedException)
            {
                return Task.FromResult(PermissionStatus.Granted);
            }
        }
    }
}
