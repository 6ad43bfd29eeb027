/*
 * Defines a compiled-XAML page, derived from BaseSppPage, whose constructor loads its markup and
 * then asks a hosting NavigationPage to show its navigation bar.
 */
using Evritro.Mobile.Forms.Core;
using Evritro.Mobile.Forms.Core.Attributes;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Evritro.Mobile.Forms.Core.Extensions;

namespace Evritro.Mobile.SppMobile.Views
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    [View]
    public partial class iOSInstructionPage : BaseSppPage
    {
        public iOSInstructionPage()
        {
            InitializeComponent();
            // This attached property only has an effect when the page is shown inside a
            // NavigationPage.
            NavigationPage.SetHasNavigationBar(this, true);
        }
    }
}
