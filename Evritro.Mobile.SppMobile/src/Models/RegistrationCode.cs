/*
 * Holds the result of reading a registration code: validity, version, token, server URL,
 * SSL-validation flag and an error message.
 */
namespace Evritro.Mobile.SppMobile.Models
{
    public class RegistrationCode
    {
        public bool IsValid { get; set; }
        public int Version { get; set; }
        public string Token { get; set; }
        public string ServerUrl { get; set; }
        public bool ValidateSsl { get; set; }
        public string ErrorMessage { get; set; }
    }
}
