/*
 * Builds a page from its compiled XAML and shows it without a navigation bar.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

using Evritro.Mobile.Forms.Core.Attributes;

namespace Evritro.Mobile.SppMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [View]
    public partial class PrivacyPage : BaseSppPage
    {
        public PrivacyPage()
        {
            InitializeComponent();
            // This setting only has an effect when the page is hosted inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
