using System.Threading.Tasks;

namespace Evritro.Mobile.SppMobile.Interfaces
{
    public interface IPermissionChecker
    {
        /// <summary>
        /// True when the camera may be used, asking the user first if needed.
        /// </summary>
        Task<bool> CanHazCamera();
    }
}
