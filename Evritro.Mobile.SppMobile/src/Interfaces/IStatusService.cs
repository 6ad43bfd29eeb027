using System.Threading.Tasks;

namespace Evritro.Mobile.SppMobile.Interfaces
{
    public interface IStatusService
    {
        /// <summary>
        /// True when the status address answers with a success code.
        /// </summary>
        Task<bool> ServicesConnectionCheck(string uri);

        bool NetworkConnectionCheck();
    }
}
