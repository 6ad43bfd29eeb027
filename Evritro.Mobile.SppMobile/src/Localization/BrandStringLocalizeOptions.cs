/*
 * Holds the brand name and the fallback culture that BrandStringLocalizer reads.
 */
using System.Globalization;

namespace Evritro.Mobile.SppMobile.Localization
{
    public class BrandStringLocalizeOptions
    {
        public string BrandName { get; set; }
        public CultureInfo DefaultCultureInfo { get; set; }
    }
}
