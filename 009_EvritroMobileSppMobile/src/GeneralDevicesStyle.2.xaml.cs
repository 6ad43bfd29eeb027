using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evritro.Mobile.SppMobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralDevicesStyle : ResourceDictionary
    {
        public GeneralDevicesStyle()
        {
            // Parent styles resolve as StaticResource here, so they must already be merged.
            InitializeComponent();
        }
    }
}
