using System.Threading.Tasks;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mobile.SppMobile.Models;

namespace Evritro.Mobile.SppMobile.Interfaces
{
    /// <summary>
    /// Registers the device with the cloud and tells whether it is registered.
    /// </summary>
    public interface IRegistrationService
    {
        bool IsRegistered { get; }

        bool MobilePrintReady { get; }

        string iOSPrinterUrl { get; }

        string Username { get; }

        /// <summary>
        /// Returns false when the code's version is not handled.
        /// </summary>
        Task<bool> RegisterAsync(RegistrationCode registrationCode);

        Task<DigestPasswordInfo> GetAppCodeAsync();

        Task<DigestPasswordInfo> ResetAppCodeAsync();
    }
}
