using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Evritro.Mobile.SppMobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralDevicesStyle : ResourceDictionary
    {
        /// <summary>
        /// Created once at type initialization; every screen shares this one dictionary.
        /// </summary>
        public static GeneralDevicesStyle SharedInstance { get; } = new GeneralDevicesStyle();

        /// <summary>
        /// Code-behind for a XAML ResourceDictionary; the partial class pairs with its generated
        /// half.
        /// </summary>
        public GeneralDevicesStyle()
        {
            // Loads the XAML resources; without this call the dictionary stays empty.
            // Parent styles resolve as StaticResource here, so they must already be merged.
            InitializeComponent();
        }
    }
}
