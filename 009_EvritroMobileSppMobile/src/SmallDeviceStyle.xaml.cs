using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evritro.Mobile.SppMobile
{
    [XamlFilePath("SmallDeviceStyle.xaml")]
    public partial class SmallDeviceStyle : ResourceDictionary
    {
        /// <summary>
        /// Loads the styles declared in SmallDeviceStyle.xaml into this resource dictionary.
        /// </summary>
        public SmallDeviceStyle()
        {
            // Without this call the dictionary stays empty and no styles apply.
            this.InitializeComponent();
        }
    }
}
