/*
 * Builds a help screen in code. The constructor creates a grid holding a welcome label and a busy
 * indicator, along with two instruction labels, two instruction images and an OK button. Those
 * later controls are placed into the grid only when the page is first sized. Text, commands and
 * the busy state come from bindings to the binding context, and colours from dynamic resources.
 * Each size change from the base page sets the label and button fonts to the computed normal font
 * size and rescales the button width.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Views;
using Evritro.Mobile.SppMobile.Extensions;

namespace Evritro.Mobile.SppMobile.Views
{
    [ViewAttribute]
    public class DroidHelpPage : BaseSppPage
    {
        private readonly Label _welcomeText;
        private readonly Label _instructions1;
        private readonly Label _instructions2;
        private readonly Image _instructionImage1;
        private readonly Image _instructionImage2;
        private readonly Grid _mainLayout;
        private readonly AnimatedButton _okButton;

        /// <summary>
        /// Title binds to the binding context's Title property; the controls below bind the same
        /// way, so the context must expose each named property for that control to show anything.
        /// </summary>
        public DroidHelpPage()
        {
            this.SetBinding( TitleProperty, "Title" );
            SetDynamicResource( BackgroundColorProperty, "MainAppColor" );

            var mainStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Nine rows: the star rows (2, 1, 1, 3 and 2 parts) share whatever height is left
            // after the Auto rows, which size to their label or image. The two equal star columns
            // split the spare width and so centre the Auto middle column.
            _mainLayout = new Grid()
                {
                    RowDefinitions =
                    {
                        new RowDefinition() { Height = new GridLength( 2, GridUnitType.Star ) },
                        new RowDefinition() { Height = new GridLength( 1, GridUnitType.Star ) },
                        new RowDefinition() { Height = GridLength.Auto }, // Instructions
                        new RowDefinition() { Height = GridLength.Auto }, // Instructions Image
                        new RowDefinition() { Height = new GridLength( 1, GridUnitType.Star ) },
                        new RowDefinition() { Height = GridLength.Auto }, // Instructions
                        new RowDefinition() { Height = GridLength.Auto }, // Instructions Image
                        new RowDefinition() { Height = new GridLength( 3, GridUnitType.Star ) },
                        new RowDefinition() { Height = new GridLength( 2, GridUnitType.Star ) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength( 20, GridUnitType.Star ) },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength( 20, GridUnitType.Star ) }
                    },
                    RowSpacing = 0,
                    ColumnSpacing = 10
                };

            var indicator = CreateActivityIndicator();
            _welcomeText = CreateWelcomeText();
            _instructions1 = CreateInstructions1();
            _instructions2 = CreateInstructions2();
            _instructionImage1 = CreateInstruction1Image();
            _instructionImage2 = CreateInstruction2Image();
            _okButton = CreateOkButton();

            // Going by the row definitions, the numbers read as row, column, row span and column
            // span. The welcome text sits in row 0 across all three columns, and the indicator
            // sits in the middle column of row 1.
            _mainLayout.AddChild( _welcomeText, 0, 0, 1, 3 );
            _mainLayout.AddChild( indicator, 1, 1, 1, 1 );
            mainStack.Children.Add( _mainLayout );
            Content = mainStack;
        }

        private ActivityIndicator CreateActivityIndicator()
        {
            var indicator = new ActivityIndicator()
            {
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            indicator.SetDynamicResource( ActivityIndicator.ColorProperty, "ThirdTextColor" );
            // Running state and visibility both follow IsBusy, so the indicator is stopped and
            // hidden whenever IsBusy is false.
            indicator.SetBinding( ActivityIndicator.IsRunningProperty, "IsBusy" );
            indicator.SetBinding( ActivityIndicator.IsVisibleProperty, "IsBusy" );
            return indicator;
        }

        private AnimatedButton CreateOkButton()
        {
            // Non-expanding centre options keep the button centred in its cell at the width that
            // OnSizeChanged requests, rather than stretching it.
            var ctrlButton = new AnimatedButton
            {
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, false),
                VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false),
                CornerRadius = 6
            };

            ctrlButton.SetDynamicResource( BackgroundColorProperty, "ButtonColor" );
            ctrlButton.SetDynamicResource( Button.TextColorProperty, "ButtonTextColor" );
            ctrlButton.SetBinding( Button.TextProperty, "OkButtonText" );
            ctrlButton.SetBinding( Button.CommandProperty, "OkCommand" );

            return ctrlButton;
        }

        private Label CreateWelcomeText()
        {
            var label = new Label
            {
                Margin = new Thickness( 0, 25, 0, 0 ),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.None
            };
            label.SetDynamicResource( Label.TextColorProperty, "ThirdTextColor" );
            label.SetBinding( Label.TextProperty, "WelcomeText" );

            return label;
        }


        private Label CreateInstructions1()
        {
            var label = new Label
            {
                Margin = new Thickness( 0, 0, 0, 10 ),
                LineBreakMode = LineBreakMode.WordWrap
            };
            label.SetDynamicResource( Label.TextColorProperty, "ThirdTextColor" );
            label.SetBinding( Label.TextProperty, "Instructions1" );

            return label;
        }

        private Image CreateInstruction1Image()
        {
            // AspectFit scales the picture to fit its bounds without cropping or distorting it.
            var ctrlImage =
                new Image
                {
                    Aspect = Aspect.AspectFit,
                    Source = "instructions1.png"
                };

            return ctrlImage;
        }

        private Label CreateInstructions2()
        {
            var label = new Label
            {
                Margin = new Thickness( 0, 0, 0, 10 ),
                LineBreakMode = LineBreakMode.WordWrap
            };
            label.SetDynamicResource( Label.TextColorProperty, "ThirdTextColor" );
            label.SetBinding( Label.TextProperty, "Instructions2" );

            return label;
        }

        private Image CreateInstruction2Image()
        {
            var ctrlImage =
                new Image
                {
                    Aspect = Aspect.AspectFit,
                    Source = "instructions2.png"
                };

            return ctrlImage;
        }

        private StackLayout CreateInstructionStack(Label instructions, Image image, View content )
        {
            // Wraps the image in a white stack with 3 units of padding, centred in its grid cell;
            // only the image is added to the stack.
            var layout =
                new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness( 3 ),
                    BackgroundColor = Colors.White
                };
            layout.Children.Add( image );

            return layout;
        }

        protected override void OnSizeChanged( Object sender, EventArgs e )
        {
            // Runs after the base page has refreshed NormalFontSize, so the font sizes set here
            // match the current size.
            base.OnSizeChanged( sender, e );

            _welcomeText.FontSize = NormalFontSize;
            _instructions1.FontSize = NormalFontSize;
            _instructions2.FontSize = NormalFontSize;
            _instructionImage1.Aspect = Aspect.AspectFit;
            _instructionImage1.Aspect = Aspect.AspectFit;

            // The width is a third of the content width with a floor of 200; content 900 wide
            // gives 300, and content 450 wide gives 200.
            _okButton.WidthRequest = Math.Max( 200, Content.Width / 3 );
            _okButton.FontSize = NormalFontSize;

            // The steps and the button join the grid on the first size change only; later ones
            // (rotation) just resize them.
            if( _okButton.Parent != null )
                return;

            // Both stacks are created only on this first pass; the Parent check above stops them
            // being built again on later size changes.
            var stack1 = CreateInstructionStack( _instructions1, _instructionImage1, Content );
            stack1.Spacing = StackSpacing( stack1 );

            var stack2 = CreateInstructionStack( _instructions2, _instructionImage2, Content );
            stack2.Spacing = StackSpacing( stack2 );

            // Rows 2 and 5 are the Auto instruction rows, rows 3 and 6 the Auto image rows, and
            // the button goes in star row 7; all of them sit in the middle column.
            _mainLayout.AddChild( _instructions1, 2, 1, 1, 1 );
            _mainLayout.AddChild( stack1, 3, 1, 1, 1 );
            _mainLayout.AddChild( _instructions2, 5, 1, 1, 1 );
            _mainLayout.AddChild( stack2, 6, 1, 1, 1 );
            _mainLayout.AddChild( _okButton, 7, 1, 1, 1 );
        }

        private static Double StackSpacing( VisualElement stack )
        {
            // Spacing is 3% of the stack's Height at the moment of the call; for example, a stack
            // 200 high gets a spacing of 6.
            return stack.Height * 0.03;
        }

        /// <summary>
        /// Keeps the image's current width-to-height ratio while setting its width to half the
        /// content width, with a minimum of 300. An image 400 by 200 (ratio 2) in content 800 wide
        /// gets 400 by 200; in content 500 wide it gets 300 by 150.
        /// </summary>
        private void ResizeImage( View content, Image ctrlImage )
        {
            var imageRatio = ctrlImage.Width / ctrlImage.Height;
            var viewWidth = Math.Max(300, content.Width / 2 );
            ctrlImage.WidthRequest = viewWidth;
            ctrlImage.HeightRequest = viewWidth / imageRatio;
        }
    }
}
