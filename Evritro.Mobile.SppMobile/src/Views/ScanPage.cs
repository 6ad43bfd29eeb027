/*
 * A scan page that swaps the base top bar's instruction text for a printer badge showing the bound
 * JobCount, and lays a back button row over the grid's top row. Non-null scan results pass their
 * text to ScanViewModel's DoneScanningCommand. The back row's padding depends on the content
 * width, so the row is rebuilt on every size change, after the base has rebuilt the grid. The
 * badge, the back icon's command and the row's visibility all bind to the page's BindingContext.
 */
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.SppMobile.ViewModels;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using ZXing;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace Evritro.Mobile.SppMobile.Views
{
    [View]
    public class ScanPage : BaseScanPage
    {
        /// <summary>
        /// Holds only the most recent back row, because each size change replaces it.
        /// </summary>
        protected StackLayout _topMenuLayout;

        public ScanPage(ILogger<ScanPage> logger) : base(logger)
        {
        }

        protected override StackLayout CreateTopLayout()
        {
            var topLayout = base.CreateTopLayout();
            // The instruction label is dropped, and the badge takes the end of the row because of
            // its EndAndExpand options.
            topLayout.Children.Remove(_instructions1);
            topLayout.Children.Add(Badge());
            return topLayout;
        }

        /// <summary>
        /// The back menu pads by 5% of the content width, so it is built only once a size is known.
        /// Each size change builds it again, into the grid that the base has just rebuilt.
        /// </summary>
        protected override void OnSizeChanged(object sender, System.EventArgs e)
        {
            base.OnSizeChanged(sender, e);
            _topMenuLayout = CreateBackMenu();
            // Row 0, spanning three columns, puts the back row on top of the same grid cell as the
            // top content.
            _mainLayout.AddWithSpan(_topMenuLayout, row: 0, column: 0, rowSpan: 1, columnSpan: 3);
        }

        protected override Task OnScanResult(Result result)
        {
            // BindingContext must be a ScanViewModel, or this cast throws InvalidCastException.
            if (result != null)
                ((ScanViewModel)BindingContext).DoneScanningCommand.Execute(result.Text);
            return Task.FromResult(0);
        }

        StackLayout CreateBackMenu()
        {
            StackLayout backMenu = new StackLayout();
            // The left padding is 5% of the content width, rounded to a short integer. For
            // example, a width of 360 gives 18, with a fixed 40 on top.
            backMenu.Padding = new Thickness(System.Convert.ToInt16((Content.Width * 0.05)), 40, 0, 0);
            backMenu.Orientation = StackOrientation.Horizontal;
            backMenu.VerticalOptions = LayoutOptions.FillAndExpand;

            Image backMenuIcon = new Image();
            var backIcon = new FontImageSource() { Size = LargeFontSize };
            backIcon.SetDynamicResource(FontImageSource.ColorProperty, "BadgeColor");
            backIcon.SetDynamicResource(FontImageSource.FontFamilyProperty, "IcoMoonFontFamily");
            backIcon.SetDynamicResource(FontImageSource.GlyphProperty, "BackIcon");
            backMenuIcon.Source = backIcon;
            TapGestureRecognizer backCommand = new TapGestureRecognizer();
            // The tap runs whatever BackCommand the inherited BindingContext exposes. If that
            // property is missing, the binding resolves to nothing.
            backCommand.SetBinding(TapGestureRecognizer.CommandProperty, "BackCommand");
            backMenuIcon.GestureRecognizers.Add(backCommand);
            backMenuIcon.AutomationId = "Back";
            backMenu.Children.Add(backMenuIcon);

            // The whole row is shown or hidden by the view model's IsTopMenuVisible.
            backMenu.SetBinding(VisualElement.IsVisibleProperty, "IsTopMenuVisible");

            return backMenu;
        }

        /// <summary>
        /// Overlaps an 80-size printer glyph with a rounded count label, so the count sits near the
        /// glyph's upper right.
        /// </summary>
        AbsoluteLayout Badge()
        {
            var badgeLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var icon = new FontImageSource
            {
                Color = Colors.White,
                Size = 80
            };

            icon.SetDynamicResource(FontImageSource.FontFamilyProperty, "IcoMoonFontFamily");
            icon.SetDynamicResource(FontImageSource.GlyphProperty, "PrinterIcon");
            icon.SetDynamicResource(FontImageSource.ColorProperty, "BadgeColor");

            var iconImage = new Image
            {
                Source = icon
            };

            var label = new Label
            {
                BackgroundColor = Colors.White,
                TextColor = Colors.DimGray,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                MinimumHeightRequest = 30,
                MinimumWidthRequest = 30
            };

            // The iOS padding is one point wider and two points taller than on other platforms.
            var labelFrame = new Frame
            {
                BorderColor = Colors.DimGray,
                HasShadow = false,
                Padding = DeviceInfo.Platform == DevicePlatform.iOS ? new Thickness(11,7,11,7) : new Thickness(10,5,10,5),
                CornerRadius = (float) 14,
                Content = label,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                MinimumHeightRequest = 30,
                MinimumWidthRequest = 30,
                BackgroundColor = Colors.White
            };

            // The MainAppColor resource replaces the white background set in the initializer.
            label.SetDynamicResource(Label.BackgroundColorProperty, "MainAppColor");
            // The badge text follows the view model's JobCount through the binding.
            label.SetBinding(Label.TextProperty, new Binding("JobCount"));

            badgeLayout.Add(iconImage);
            // The icon is pushed 10 down so the label frame, at y 0, rises above it.
            badgeLayout.SetLayoutBounds(iconImage, new Rect(0, 10, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            badgeLayout.Add(labelFrame);
            // The 40 x offset places the frame partly over the right side of the icon.
            badgeLayout.SetLayoutBounds(labelFrame, new Rect(40, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            return badgeLayout;
        }

        /// <summary>
        /// Returns 3% of the element's current height. For example, a height of 500 gives 15.
        /// </summary>
        static double StackSpacing(VisualElement stack)
            => stack.Height * 0.03;
    }
}
