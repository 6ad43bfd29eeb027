/*
 * Sizes a help item to the width of an enclosing carousel and scales its fonts, margin and button
 * rows to the hosting page's content. The handler reruns on every resize, and changes nothing
 * unless the carousel has a positive width and the page is a BaseSppPage with View content.
 */
using System;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

using Evritro.Mobile.SppMobile.Extensions;
using Evritro.Mobile.SppMobile.Views;

namespace Evritro.Mobile.SppMobile.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class iOSHelpView1 : ContentView
    {
        public iOSHelpView1()
        {
            InitializeComponent();

            // Subscribing after InitializeComponent ensures the named elements exist whenever the
            // handler runs.
            SizeChanged += OnSizeChanged;
        }

        private void OnSizeChanged(object sender, EventArgs args)
        {
            // A width of zero or less means the carousel is not laid out yet, so the update is
            // skipped.
            if (Parent.FindByName("CtlCarousel") is CarouselView carousel &&
                carousel.Width > 0)
            {
                HelpItemGrid.WidthRequest = carousel.Width;

                if (carousel.GetParentPage() is BaseSppPage page && page.Content is View content)
                {
                    // Content 736 or taller gets a 20 top margin, e.g. 700 gets 0; the bottom
                    // stays 40.
                    PancakeView1.Margin = new Thickness(0, content.Height >= 736 ? 20 : 0, 0, 40);

                    double normalFontSize = content.CalculateNormalFontSize();

                    // The title is 10% larger than body text, so 20 becomes 22.
                    CtrlTitle.FontSize = normalFontSize * 1.1;
                    Instruction1Lbl.FontSize = normalFontSize;
                    Instruction2Lbl.FontSize = normalFontSize;
                    Instruction3Lbl.FontSize = normalFontSize;
                    Instruction4Lbl.FontSize = normalFontSize;
                    Instruction5Lbl.FontSize = normalFontSize;
                    BtnDownload.FontSize = normalFontSize;
                    BtnInstall.FontSize = normalFontSize;

                    double normalButtonSize = content.CalculateNormalButtonSize();

                    // Both button rows share one computed height.
                    DownloadProfileRow.Height = normalButtonSize;
                    InstallSecurePrinterRow.Height = normalButtonSize;
                }
            }
        }
    }
}
