namespace Evritro.Mobile.SppMobile.Interfaces
{
    /// <summary>
    /// Brand names, links and switches of the app.
    /// </summary>
    public interface IBranding
    {
        string ApplicationName { get; }

        /// <summary>
        /// Selects the brand's string resources ("BrandName.StringResources").
        /// </summary>
        string BrandName { get; }

        string BarrelApplicationId { get; }

        string PrivacyUrl { get; }

        bool EnabledPrivacyDialog { get; }
    }
}
