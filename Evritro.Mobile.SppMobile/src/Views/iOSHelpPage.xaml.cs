/*
 * Page whose title binds to the binding context's Title and whose background follows the
 * MainAppColor resource; each size change repositions the back button.
 */
using Evritro.Mobile.Forms.Core.Attributes;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Evritro.Mobile.SppMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [View]
    public partial class iOSHelpPage : BaseSppPage
    {
        public iOSHelpPage()
        {
            InitializeComponent();
            this.SetBinding(TitleProperty, "Title");
            SetDynamicResource(BackgroundColorProperty, "MainAppColor");
        }

        protected override void OnSizeChanged(object sender, System.EventArgs e)
        {
            base.OnSizeChanged(sender, e);
            // Left margin is 5% of content width, so a 400-wide content gives 20; the top stays
            // 40.
            BackButton.Margin = new Thickness(System.Convert.ToInt16(Content.Width * .05), 40, 0, 0);
        }
    }
}
