/*
 * Registers large-screen styles, most extending a parent style looked up by key; FindStyle
 * resolves parents, so each must exist before its child is added.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Evritro.Mobile.Forms.Core.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using RelativeLayout = Microsoft.Maui.Controls.Compatibility.RelativeLayout;

namespace Evritro.Mobile.SppMobile
{
    public partial class LargeDevicesStyle : ResourceDictionary
    {
        /// <summary>
        /// Order matters: "SelectedJobDetail" and "SelectedJobAccountDetail" find parents added
        /// earlier here.
        /// </summary>
        private void InitializeComponent()
        {
            Add("SubPageHeader", new Style(typeof(Label))
            {
                BasedOn = FindStyle("SubPageHeaderParent"),
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) },
                },
            });

            Add("SmallText", new Style(typeof(Label))
            {
                BasedOn = FindStyle("LabelTextParent"),
                Setters =
                {
                    new Setter { Property = Label.PaddingProperty, Value = new Thickness(5d) },
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) },
                },
            });

            Add("LabelText", new Style(typeof(Label))
            {
                BasedOn = FindStyle("LabelTextParent"),
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Large, typeof(Label)) },
                },
            });

            Add("InstructionImg", new Style(typeof(Image))
            {
                BasedOn = FindStyle("ImageParent"),
                Setters =
                {
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 320d },
                },
            });

            Add("MicroText", new Style(typeof(Label))
            {
                BasedOn = FindStyle("MicroTextParent"),
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },
                },
            });

            Add("OuterFrame", new Style(typeof(Frame))
            {
                BasedOn = FindStyle("OuterFrameParent"),
                Setters =
                {
                    new Setter { Property = Layout.PaddingProperty, Value = new Thickness(8d, 8d, 8d, 8d) },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(100d, 10d, 100d, 10d) },
                },
            });

            Add("InnerFrame", new Style(typeof(Frame))
            {
                BasedOn = FindStyle("InnerFrameParent"),
                Setters =
                {
                    new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0d, 20d, 0d, 0d) },
                },
            });

            Add("DetailInfoText", new Style(typeof(SelectableLabel))
            {
                Setters =
                {
                    new Setter { Property = SelectableLabel.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Large, typeof(SelectableLabel)) },
                },
            });

            var releaseButtonGlyph = new FontImageSource();
            releaseButtonGlyph.SetDynamicResource(FontImageSource.FontFamilyProperty, "IcoMoonFontFamily");
            releaseButtonGlyph.SetDynamicResource(FontImageSource.GlyphProperty, "CheckBold");
            releaseButtonGlyph.SetValue(FontImageSource.SizeProperty, 30d);
            releaseButtonGlyph.SetValue(FontImageSource.ColorProperty, Colors.DimGray);
            Add("ReleaseButton", new Style(typeof(Button))
            {
                BasedOn = FindStyle("DocumentCounterPanelButtonParent"),
                Setters =
                {
                    new Setter { Property = Button.ImageSourceProperty, Value = releaseButtonGlyph },
                },
            });

            var resetAppCodeButtonGlyph = new FontImageSource();
            resetAppCodeButtonGlyph.SetDynamicResource(FontImageSource.FontFamilyProperty, "IcoMoonFontFamily");
            resetAppCodeButtonGlyph.SetDynamicResource(FontImageSource.GlyphProperty, "RefreshIcon");
            resetAppCodeButtonGlyph.SetValue(FontImageSource.SizeProperty, 30d);
            resetAppCodeButtonGlyph.SetValue(FontImageSource.ColorProperty, Colors.Black);
            Add("ResetAppCodeButton", new Style(typeof(ImageButton))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 30d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 0d, 160d, 0d) },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = ImageButton.SourceProperty, Value = resetAppCodeButtonGlyph },
                },
            });

            Add("ImageDescription", new Style(typeof(Label))
            {
                BasedOn = FindStyle("ImageDescriptionParent"),
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) },
                },
            });

            Add("ImageDescriptionSpan", new Style(typeof(Span))
            {
                Setters =
                {
                    new Setter { Property = Span.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Span)) },
                },
            });

            Add("ScanInstructions", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) },
                },
            });

            Add("ProfileDownloadLinkText", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 400d },
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                },
            });

            Add("ProfileDownloadLinkSpanText", new Style(typeof(Span))
            {
                Setters =
                {
                    new Setter { Property = Span.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Span)) },
                },
            });

            Add("StatusInfo", new Style(typeof(Label))
            {
                BasedOn = FindStyle("StatusInfoParent"),
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 500d },
                },
            });

            Add("PrintButton", new Style(typeof(CustomImageButton))
            {
                BasedOn = FindStyle("PrintButtonParent"),
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 75d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 75d },
                    new Setter { Property = CustomImageButton.FontSizeProperty, Value = 14d },
                    new Setter { Property = CustomImageButton.ImageSizeProperty, Value = 30d },
                    new Setter { Property = CustomImageButton.IconNameProperty, Value = "CheckBold" },
                },
            });

            Add("SelectAllButton", new Style(typeof(CustomImageButton))
            {
                BasedOn = FindStyle("JobListButtonParent"),
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 75d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 75d },
                    new Setter { Property = CustomImageButton.FontSizeProperty, Value = 14d },
                    new Setter { Property = CustomImageButton.ImageSizeProperty, Value = 30d },
                    new Setter { Property = CustomImageButton.IconNameProperty, Value = "ListIcon" },
                },
            });

            Add("RefreshButton", new Style(typeof(CustomImageButton))
            {
                BasedOn = FindStyle("JobListButtonParent"),
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 75d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 75d },
                    new Setter { Property = CustomImageButton.FontSizeProperty, Value = 14d },
                    new Setter { Property = CustomImageButton.ImageSizeProperty, Value = 30d },
                    new Setter { Property = CustomImageButton.IconNameProperty, Value = "Refresh" },
                },
            });

            Add("BinButton", new Style(typeof(CustomImageButton))
            {
                BasedOn = FindStyle("JobListButtonParent"),
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 75d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 75d },
                    new Setter { Property = CustomImageButton.FontSizeProperty, Value = 14d },
                    new Setter { Property = CustomImageButton.ImageSizeProperty, Value = 30d },
                    new Setter { Property = CustomImageButton.IconNameProperty, Value = "Trash" },
                    new Setter { Property = CustomImageButton.FontFamilyProperty, Value = "IcoMoonFontFamily" },
                },
            });

            Add("AccountButton", new Style(typeof(CustomImageButton))
            {
                BasedOn = FindStyle("JobListButtonParent"),
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 75d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 75d },
                    new Setter { Property = CustomImageButton.FontSizeProperty, Value = 14d },
                    new Setter { Property = CustomImageButton.ImageSizeProperty, Value = 30d },
                    new Setter { Property = CustomImageButton.FontFamilyProperty, Value = "EvritroIcoMoonFontFamily" },
                    new Setter { Property = CustomImageButton.IconNameProperty, Value = "AccountIcon" },
                },
            });

            Add("JobSelectedInfoLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },
                    new Setter { Property = Label.TextColorProperty, Value = Colors.White },
                },
            });

            Add("TopMargin", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 20d, 0d, 15d) },
                },
            });

            Add("BottomMargin", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 5d, 0d, 40d) },
                },
            });

            object activityIndicatorMargin;
            if (DeviceInfo.Platform == DevicePlatform.iOS)
                activityIndicatorMargin = new Thickness(0d, 40d, 0d, 0d);
            else if (DeviceInfo.Platform == DevicePlatform.Android)
                activityIndicatorMargin = new Thickness(0d, 30d, 0d, 0d);
            else
                activityIndicatorMargin = default(Thickness);
            Add("MainScreenActivityIndicator", new Style(typeof(ActivityIndicator))
            {
                BasedOn = FindStyle("MainScreenActivityIndicatorParent"),
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = activityIndicatorMargin },
                },
            });

            Add("TestPrintResultStackLayout", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Vertical },
                },
            });

            Add("UnregisteredPageTitle", new Style(typeof(Label))
            {
                BasedOn = FindStyle("UnregisteredPageTitleParent"),
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 36d },
                },
            });

            Add("UnregisteredPageText", new Style(typeof(Label))
            {
                BasedOn = FindStyle("UnregisteredPageTextParent"),
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) },
                },
            });

            Add("UnregisteredPageScanButton", new Style(typeof(Label))
            {
                BasedOn = FindStyle("UnregisteredPageScanButtonParent"),
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 0d, 0d, 20d) },
                },
            });

            Add("PrivacyModalStyle", new Style(typeof(RelativeLayout))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 400d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 250d },
                },
            });

            Add("JobAccountDetail", new Style(typeof(Label))
            {
                BasedOn = FindStyle("JobListText"),
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 200d },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.FontSizeProperty, Value = 12d },
                },
            });

            Add("JobDetail", new Style(typeof(Label))
            {
                BasedOn = FindStyle("JobListText"),
                Setters =
                {
                    new Setter { Property = Label.MaxLinesProperty, Value = 1 },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.FontSizeProperty, Value = 12d },
                },
            });

            Add("SelectedJobDetail", new Style(typeof(Label))
            {
                BasedOn = FindStyle("JobDetail"),
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("SelectedJobListDetailColor") },
                },
            });

            Add("SelectedJobAccountDetail", new Style(typeof(Label))
            {
                BasedOn = FindStyle("JobAccountDetail"),
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("SelectedJobListDetailColor") },
                },
            });
        }

        private Style FindStyle(string key)
        {
            // Local entries win over application resources with the same key.
            if (TryGetValue(key, out var value))
                return (Style)value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return (Style)value;
            // A missing parent key fails initialization.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
