using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evritro.Mobile.SppMobile
{
    [XamlFilePath("LargeDevicesStyle.xaml")]
    public partial class LargeDevicesStyle : ResourceDictionary
    {
        /// <summary>
        /// Created once on first use of the type; every consumer gets this same dictionary rather
        /// than a fresh copy.
        /// </summary>
        public static LargeDevicesStyle SharedInstance { get; } = new LargeDevicesStyle();
    }
}
