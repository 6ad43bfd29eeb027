/*
 * Base for localization services: subclasses supply the current culture, while string lookups go
 * through the injected brand string localizer and fall back to the key wrapped in braces.
 */
using Microsoft.Extensions.Localization;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.Localization;
using System.Globalization;

namespace Evritro.Mobile.SppMobile.Services
{
    public abstract class BaseLocalizationService : ILocalize
    {
        protected IBrandStringLocalizer StringLocalizer { get; private set; }

        /// <summary>
        /// Base class for Localization providers
        /// </summary>
        /// <param name="tenantStringLocalizer"></param>
        protected BaseLocalizationService(IBrandStringLocalizer tenantStringLocalizer)
        {
            StringLocalizer = tenantStringLocalizer;
        }

        public abstract CultureInfo GetCurrentCultureInfo();

        public virtual void SetLocale(CultureInfo ci)
        {
            // Sets both the formatting culture and the UI culture, so number and date formats
            // agree with resource lookups.
            CultureInfo.CurrentCulture = ci;
            CultureInfo.CurrentUICulture = ci;
        }

        public virtual string GetString(string key)
        {
            var translation = StringLocalizer[key];

            // A missing translation yields {Title} for the key Title, so the raw key shows on
            // screen instead of a null.
            if (translation is null)
            {
                return $"{{{key}}}";
            }

            return translation;
        }

        public virtual string GetString(string key, InternalErrorCodes errorCode)
        {
            LocalizedString str = StringLocalizer[key];

            // The error code's integer value fills the {0} placeholder, so an error code of 42
            // appears as the text 42.
            return string.Format(str is null ? $"{{{key}}}" : str, ((int)errorCode).ToString());
        }
    }
}
