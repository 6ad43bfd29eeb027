using System.Threading.Tasks;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models;

namespace Evritro.Mobile.SppMobile.Interfaces
{
    /// <summary>
    /// Customer settings, theme and printer settings kept from the cloud.
    /// </summary>
    public interface ICustomerSettingsService
    {
        ThemeResponse GetCachedTheme();

        /// <summary>
        /// Without forceUpdate the settings are fetched at most once a day.
        /// </summary>
        Task UpdateSettingsAsync(bool forceUpdate = false);

        Task UpdateIppSettingsAsync();
    }
}
