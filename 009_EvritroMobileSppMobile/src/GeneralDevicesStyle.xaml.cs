using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evritro.Mobile.SppMobile
{
    [XamlFilePath("GeneralDevicesStyle.xaml")]
    public partial class GeneralDevicesStyle : ResourceDictionary
    {
        /// <summary>
        /// Code-behind for a XAML ResourceDictionary; the partial class pairs with its generated
        /// half.
        /// </summary>
        public GeneralDevicesStyle()
        {
            // Loads the XAML resources; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
