/*
 * Wraps a single refresh-token string as an object with one property.
 */
namespace Evritro.Mobile.SppMobile.Models
{
    public class RefreshTokenWrapper
    {
        public string RefreshToken { get; set; }
    }
}
