using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Evritro.Mobile.SppMobile
{
    public partial class SmallDeviceStyle : ResourceDictionary
    {
        /// <summary>
        /// Created once at type initialization, like the general and large dictionaries; every
        /// screen shares this one dictionary.
        /// </summary>
        public static SmallDeviceStyle SharedInstance { get; } = new SmallDeviceStyle();

        /// <summary>
        /// Loads the styles declared in SmallDeviceStyle.xaml into this resource dictionary.
        /// </summary>
        public SmallDeviceStyle()
        {
            // Without this call the dictionary stays empty and no styles apply.
            // Loads the XAML styles; every BasedOn parent must already be resolvable here.
            this.InitializeComponent();
        }
    }
}
