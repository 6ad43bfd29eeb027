using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;

namespace Evritro.Mobile.SppMobile.Interfaces
{
    /// <summary>
    /// Permission checks and requests, as an injectable service over MAUI's static Permissions.
    /// </summary>
    public interface IPermissions
    {
        Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : Permissions.BasePermission, new();

        Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : Permissions.BasePermission, new();
    }
}
