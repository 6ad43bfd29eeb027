using System.Globalization;
using Evritro.Mobile.SppMobile.Localization;

namespace Evritro.Mobile.SppMobile.Services
{
    /// <summary>
    /// Localization provider that reads the strings in the culture the platform gives the app.
    /// </summary>
    public class LocalizationService : BaseLocalizationService
    {
        public LocalizationService(IBrandStringLocalizer tenantStringLocalizer) : base(tenantStringLocalizer)
        {
        }

        public override CultureInfo GetCurrentCultureInfo()
        {
            return CultureInfo.CurrentUICulture;
        }
    }
}
