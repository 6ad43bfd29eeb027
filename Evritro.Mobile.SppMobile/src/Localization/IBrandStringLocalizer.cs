using Microsoft.Extensions.Localization;

namespace Evritro.Mobile.SppMobile.Localization
{
    /// <summary>
    /// String localizer that prefers the brand's strings over the shared ones.
    /// </summary>
    public interface IBrandStringLocalizer : IStringLocalizer
    {
    }
}
