/*
 * A tappable view of an icon and a label, BtnIcon and BtnText inside FrameContainer as named in
 * its XAML, that runs a bound command on tap. Text, IsEnabled and TextColor push each change into
 * the child views through property-changed callbacks. The other properties are copied into the
 * children only in OnParentSet, so later changes to them do not show. A tap runs Command with
 * CommandParam only when the view is enabled and the command can execute.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace Evritro.Mobile.Forms.Core.Views
{	
	public partial class CustomImageButton : ContentView
	{

        /// <summary>
        /// Defaults to "0"; each later change is written straight into the label.
        /// </summary>
        public static BindableProperty TextProperty = BindableProperty.Create(
            "Text",
            typeof(string),
            typeof(CustomImageButton),
            "0",
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var check = (CustomImageButton)bindable;
                check.BtnText.Text = (string)newVal;
            }
        );

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// This property, not the inherited one, is what the tap handler checks; false dims both
        /// label and icon to 0.5 opacity rather than hiding them.
        /// </summary>
        public static BindableProperty IsEnabledProperty = BindableProperty.Create(
            "IsEnabled",
            typeof(bool),
            typeof(CustomImageButton),
            true,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var check = (CustomImageButton)bindable;
                check.BtnText.Opacity = (bool)newVal ? 1 : 0.5;
                check.BtnIcon.Opacity = (bool)newVal ? 1 : 0.5;
            }
        );

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        /// <summary>
        /// Applied to the icon's height and width only in OnParentSet; there is no change callback.
        /// </summary>
        public static BindableProperty ImageSizeProperty = BindableProperty.Create(
            "ImageSize",
            typeof(double),
            typeof(CustomImageButton),
            defaultBindingMode: BindingMode.TwoWay
        );

        public double ImageSize
        {
            get { return (double)GetValue(ImageSizeProperty); }
            set { SetValue(ImageSizeProperty, value); }
        }

        /// <summary>
        /// Used as a dynamic resource key for the glyph, so it names a resource rather than holding
        /// the glyph itself.
        /// </summary>
        public static BindableProperty IconNameProperty = BindableProperty.Create(
            "IconName",
            typeof(string),
            typeof(CustomImageButton),
            defaultBindingMode: BindingMode.TwoWay
        );

        public string IconName
        {
            get { return (string)GetValue(IconNameProperty); }
            set { SetValue(IconNameProperty, value); }
        }

        /// <summary>
        /// Read once in OnParentSet into the container's background; later changes are not applied.
        /// </summary>
        public static readonly BindableProperty ButtonBackgroundColorProperty = BindableProperty.Create(
            "ButtonBackgroundColor",
            typeof(Color),
            typeof(CustomImageButton),
            Colors.Transparent,
            BindingMode.TwoWay
        );

        public Color ButtonBackgroundColor
        {
            get { return (Color)GetValue(ButtonBackgroundColorProperty); }
            set { SetValue(ButtonBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Each change recolors the label, but the icon color is set only in OnParentSet, so after
        /// that the icon keeps its earlier color.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            "TextColor",
            typeof(Color),
            typeof(CustomImageButton),
            Colors.White,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var check = (CustomImageButton)bindable;
                check.BtnText.TextColor = (Color)newVal;
            }
        );

        public Color TextColor
        {
            get
            {
                return (Color)GetValue(TextColorProperty);
            }
            set
            {
                SetValue(TextColorProperty, value);
            }
        }

        /// <summary>
        /// Copied to the label only in OnParentSet.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            "FontSize",
            typeof(double),
            typeof(CustomImageButton),
            defaultBindingMode: BindingMode.TwoWay
        );

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(
            "FontFamily",
            typeof(string),
            typeof(CustomImageButton),
            defaultBindingMode: BindingMode.TwoWay
        );

        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            "Command",
            typeof(ICommand),
            typeof(CustomImageButton),
            defaultBindingMode: BindingMode.TwoWay);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly BindableProperty CommandParamProperty = BindableProperty.Create(
            "CommandParam",
            typeof(object),
            typeof(CustomImageButton),
            defaultBindingMode: BindingMode.TwoWay
        );

        public object CommandParam
        {
            get { return GetValue(CommandParamProperty); }
            set { SetValue(CommandParamProperty, value); }
        }

        public CustomImageButton ()
		{
			InitializeComponent();

            // The recognizer's own command wraps the bound Command, so the enabled and CanExecute
            // checks are made again on every tap.
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    // A null Command, IsEnabled set to false, or CanExecute returning false each
                    // make the tap do nothing.
                    if (Command != null && IsEnabled && Command.CanExecute(CommandParam))
                    {
                        Command.Execute(CommandParam);
                    }
                })
            });
        }

        /// <summary>
        /// Copies the current property values into the child views when the parent changes; values
        /// set after this reach the children only through the three change callbacks.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            FrameContainer.BackgroundColor = ButtonBackgroundColor;

            // Font and glyph are resolved as dynamic resources and follow resource dictionary
            // changes; a null FontFamily falls back to the IcoMoonFontFamily key.
            BtnIcon.Source.SetDynamicResource(FontImageSource.FontFamilyProperty, FontFamily ?? "IcoMoonFontFamily");
            BtnIcon.Source.SetDynamicResource(FontImageSource.GlyphProperty, IconName);
            BtnIcon.Source.SetValue(FontImageSource.ColorProperty, TextColor);

            BtnIcon.HeightRequest = ImageSize;
            BtnIcon.WidthRequest = ImageSize;

            BtnText.Text = Text;
            BtnText.FontSize = FontSize;
            BtnText.TextColor = TextColor;
        }
    }
}
