using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evritro.Mobile.SppMobile
{
    [XamlFilePath("GeneralDevicesStyle.xaml")]
    public partial class GeneralDevicesStyle : ResourceDictionary
    {
        /// <summary>
        /// Created once at type initialization; every screen shares this one dictionary.
        /// </summary>
        public static GeneralDevicesStyle SharedInstance { get; } = new GeneralDevicesStyle();
    }
}
