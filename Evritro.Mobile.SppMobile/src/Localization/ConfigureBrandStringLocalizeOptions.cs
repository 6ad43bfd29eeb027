/*
 * Fills BrandStringLocalizeOptions after all other configuration has run. It takes the brand name
 * from IBranding and fixes the fallback culture to English, overwriting any earlier values for
 * these two settings.
 */
using System.Globalization;
using Microsoft.Extensions.Options;
using Evritro.Mobile.SppMobile.Interfaces;

namespace Evritro.Mobile.SppMobile.Localization
{
        public class ConfigureBrandStringLocalizeOptions : IPostConfigureOptions<BrandStringLocalizeOptions>
    {
        private readonly IBranding _branding;

        public ConfigureBrandStringLocalizeOptions(IBranding branding)
        {
            _branding = branding;
        }
        /// <summary>
        /// Runs for every named options instance, because name is not checked.
        /// </summary>
        public void PostConfigure(string name, BrandStringLocalizeOptions options)
        {
            options.BrandName = _branding.BrandName;
            options.DefaultCultureInfo = new CultureInfo("en");
    }
    }
}
