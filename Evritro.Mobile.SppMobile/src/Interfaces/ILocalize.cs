using System.Globalization;
using Evritro.Mobile.ServiceProxy.Exceptions;

namespace Evritro.Mobile.SppMobile.Interfaces
{
    /// <summary>
    /// Localized strings and the culture they are read in.
    /// </summary>
    public interface ILocalize
    {
        string GetString(string key);

        /// <summary>
        /// Formats the string with the numeric error code in place of {0}.
        /// </summary>
        string GetString(string key, InternalErrorCodes errorCode);

        CultureInfo GetCurrentCultureInfo();

        void SetLocale(CultureInfo ci);
    }
}
