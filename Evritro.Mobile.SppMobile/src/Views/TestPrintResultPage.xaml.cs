/*
 * A compiled-XAML page, built on BaseSppPage, that loads its markup and then turns its navigation
 * bar on.
 */
using Evritro.Mobile.Forms.Core.Attributes;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Evritro.Mobile.SppMobile.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [View]
    public partial class TestPrintResultPage : BaseSppPage {
        public TestPrintResultPage () {
            InitializeComponent ();
            // Set after InitializeComponent, so it overrides any navigation-bar value in the XAML.
            NavigationPage.SetHasNavigationBar(this, true);
        }
    }
}
