using Evritro.Mobile.SppMobile.Models;

namespace Evritro.Mobile.SppMobile.Interfaces
{
    public interface IQrCodeParser
    {
        /// <summary>
        /// Reads a scanned registration code; an unusable code comes back with IsValid false.
        /// </summary>
        RegistrationCode Parse(string codeString);
    }
}
