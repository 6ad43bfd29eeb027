using Xamarin.Forms;

namespace Evritro.Mobile.SppMobile
{
    public partial class SmallDeviceStyle : ResourceDictionary
    {
        public SmallDeviceStyle()
        {
            // Loads the XAML styles; every BasedOn parent must already be resolvable here.
            InitializeComponent();
        }
    }
}
