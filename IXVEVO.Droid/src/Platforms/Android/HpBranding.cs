/*
 * Fixed branding values read through IBranding: display names, brand name, an application id, a
 * privacy page address and a flag enabling the privacy dialog.
 */
using Evritro.Mobile.SppMobile.Interfaces;

namespace IXVEVO.Droid.Platforms.Android
{
    public class HpBranding : IBranding
    {
        public string ApplicationName => "IXVEVO Secure Print";
        public string ApplicationNameShort => "Secure Print";
        public string BrandName => "IXVEVO";

        public string BarrelApplicationId => "com.hp.jetadvantage.secureprint.mobile";

        public string PrivacyUrl => "https://www.hp.example/us-en/privacy/privacy.html";

        public bool EnabledPrivacyDialog => true;
    }
}
