/*
 * Looks up localized strings in a brand-specific resource set first and falls back to the shared
 * StringResources set. The brand set is built in the constructor from BrandName plus the
 * StringResources type name, inside the assembly that holds StringResources. Both indexers route
 * through GetBrandString. For plain lookups, a miss in the shared set is retried once under
 * DefaultCultureInfo: the thread's cultures are switched for the retry and then put back.
 */
using System;
using System.Globalization;
using System.Reflection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;

namespace Evritro.Mobile.SppMobile.Localization
{
    public class BrandStringLocalizer : StringLocalizer<StringResources>, IBrandStringLocalizer
    {
        private readonly BrandStringLocalizeOptions _localizeOptions;
        private readonly IStringLocalizer _tenantLocalizer;

        public BrandStringLocalizer(IOptions<BrandStringLocalizeOptions> localizeOptions, IStringLocalizerFactory factory) : base(factory)
        {
            _localizeOptions = localizeOptions.Value;
            var resourceType = typeof(StringResources);

            var baseName = new AssemblyName(resourceType.GetTypeInfo().Assembly.FullName);
            // For a BrandName of X this yields "X.StringResources". A null BrandName gives
            // ".StringResources".
            var customName = _localizeOptions.BrandName + "." + resourceType.Name;

            _tenantLocalizer = factory.Create(customName, baseName.Name);
        }

        public override LocalizedString this[string name] => GetBrandString(name);

        public override LocalizedString this[string name, params object[] arguments] => GetBrandString(name, arguments);

        // We need to work-around in-built one.
        private static void SetCurrentThreadCulture(CultureInfo requestCulture)
        {
            // Sets both the formatting culture and the UI culture, since resource lookup reads the
            // UI culture.
            CultureInfo.CurrentCulture = requestCulture;
            CultureInfo.CurrentUICulture = requestCulture;
        }

        #region Helpers

        LocalizedString GetBrandString(string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            var brandLocalizedString = _tenantLocalizer?[name];

            // A brand hit wins outright. ResourceNotFound marks a miss, whose value is the key
            // itself.
            if (brandLocalizedString != null && !brandLocalizedString.ResourceNotFound)
            {
                return brandLocalizedString;
            }

            var generalLocalizedString = base[name];

            if (generalLocalizedString.ResourceNotFound)
            {
                // Both cultures are saved so the thread can be restored after the default-culture
                // retry.
                var originalCultureInfo = CultureInfo.CurrentCulture;
                var originalUICultureInfo = CultureInfo.CurrentUICulture;
                SetCurrentThreadCulture(_localizeOptions.DefaultCultureInfo);

                generalLocalizedString = base[name];
                CultureInfo.CurrentCulture = originalCultureInfo;
                CultureInfo.CurrentUICulture = originalUICultureInfo;
            }

            return generalLocalizedString;
        }

        LocalizedString GetBrandString(string name, object[] arguments)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            // This formatted overload has no default-culture retry. A key missing from both sets
            // returns the base result, which is marked not found.
            var brandLocalizedString = _tenantLocalizer?[name, arguments];

            if (brandLocalizedString != null && !brandLocalizedString.ResourceNotFound)
            {
                return brandLocalizedString;
            }

            return base[name, arguments];
        }
        #endregion
    }
}
