/*
 * Plain text holder for a privacy notice: main and detail messages, link text with its URL, and
 * branding text.
 */
namespace Evritro.Mobile.SppMobile.Models
{
    public class PrivacyModal
    {
        public string MainMessage { get; set; }
        public string MoreInfoMessage { get; set; }
        public string PrivacyLinkText { get; set; }
        public string PrivacyUrl { get; set; }
        public string BrandingText { get; set; }
    }
}
