/*
 * Resizes and restyles an iOS help panel whenever its size changes. It matches the panel's width
 * to a surrounding carousel found by name, and scales fonts, margin and row heights from the
 * hosting page's content. The constructor subscribes the handler after InitializeComponent, so the
 * named controls exist before any resize arrives.
 */
using System;
using Evritro.Mobile.SppMobile.Extensions;
using Evritro.Mobile.SppMobile.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;


namespace Evritro.Mobile.SppMobile.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class iOSHelpView2 : ContentView
    {
        public iOSHelpView2()
        {
            InitializeComponent();
            this.SizeChanged += OnSizeChanged;
        }

        private void OnSizeChanged(object sender, EventArgs args)
        {
            // If the parent holds no element with this name, or the carousel has not been laid out
            // yet (Width 0), nothing is changed.
            var carouselView = this.Parent.FindByName("CtlCarousel") as CarouselView;
            if (carouselView != null && carouselView.Width > 0)
            {
                HelpItemGrid.WidthRequest = carouselView.Width;
                var page = carouselView.GetParentPage() as BaseSppPage;
                var parent = page?.Content;
                if( parent != null )
                {
                    double normalFontSize = parent.CalculateNormalFontSize();
                    // The top margin is 20 only when the content height is at least 736, otherwise
                    // 0; for example, a height of 700 gives Thickness(0, 0, 0, 40).
                    PancakeView2.Margin = ( new Thickness( 0, ( int) (parent.Height >= 736 ? 20 : 0), 0, 40 ) );
                    // Every font size derives from one base size: a base of 16 gives a title of
                    // 17.6, labels of 12.8, and Copy and Reset buttons of 14.4.
                    CtrlTitle.FontSize = normalFontSize * 1.1;
                    Instruction1Lbl.FontSize = normalFontSize;
                    Instruction2Lbl.FontSize = normalFontSize;
                    Instruction3Lbl.FontSize = normalFontSize;
                    CtrlUsername.FontSize = normalFontSize * 0.8;
                    CtrlUsername.FontAttributes = FontAttributes.Bold;
                    CtrlAppCode.FontSize = normalFontSize * 0.8;
                    CtrlAppCode.FontAttributes = FontAttributes.Bold;
                    CtrlAppCodeLbl.FontSize = normalFontSize * 0.8;
                    CtrlUsernameLbl.FontSize = normalFontSize * 0.8;
                    BtnCopy.FontSize = normalFontSize * 0.9;
                    BtnOk.FontSize = normalFontSize;
                    BtnReset.FontSize = normalFontSize*0.9;
                    
                    // The OK row takes the full base button height, and the app-code row takes 80%
                    // of it.
                    var btnHeight = parent.CalculateNormalButtonSize();
                    OkButton.Height = btnHeight;
                    AppCodeRow.Height = btnHeight * 0.8;
                }
            }
        }
    }
}
