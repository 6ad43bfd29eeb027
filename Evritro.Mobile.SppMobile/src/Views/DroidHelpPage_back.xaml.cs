/*
 * Builds a help page in code whose grid first holds only a bound welcome text and a busy
 * indicator, then, on the first size change, gains two white instruction panels (wrapped text
 * above an image) and an OK button. Texts, title, command and busy state come from bindings to the
 * binding context, and colors from dynamic resources. OnSizeChanged reapplies font sizes and the
 * button width on every call, but inserts the panels and button only once, guarded by a flag.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Views;

namespace Evritro.Mobile.SppMobile.Views;

[View]
public class DroidHelpPage_back : BaseSppPage
{
    /// <summary>
    /// These controls are created in the constructor and kept as fields so OnSizeChanged can resize
    /// them and place them in the grid later.
    /// </summary>
    private readonly Label _welcomeText;
    private readonly Label _instructions1;
    private readonly Label _instructions2;
    private readonly Image _instructionImage1;
    private readonly Image _instructionImage2;
    private readonly Grid _mainLayout;
    private readonly AnimatedButton _okButton;
    /// <summary>
    /// Set on the first OnSizeChanged so the panels and button are added to the grid only once.
    /// </summary>
    private bool _instructionsAdded;

    public DroidHelpPage_back()
    {
        this.SetBinding(TitleProperty, "Title");
        this.SetDynamicResource(BackgroundColorProperty, "MainAppColor");

        StackLayout pageLayout = new StackLayout()
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill
        };

        // Star rows split leftover height 2:1:1:3:2 while auto rows fit their panel; the two
        // 20-star columns are equal, so the auto middle column, where every child goes, stays
        // centered.
        _mainLayout = new Grid()
        {
            RowDefinitions = {
                   new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                   new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                   new RowDefinition {Height = GridLength.Auto },
                   new RowDefinition {Height = GridLength.Auto },
                   new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                   new RowDefinition { Height = GridLength.Auto },
                   new RowDefinition { Height = GridLength.Auto },
                   new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                   new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                },
            ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) }
                },
            RowSpacing = 0,
            ColumnSpacing = 10,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            HeightRequest = 500
        };

        ActivityIndicator activityIndicator = CreateActivityIndicator();
        _welcomeText = CreateWelcomeText();
        _instructions1 = CreateInstructions1();
        _instructions2 = CreateInstructions2();
        _instructionImage1 = CreateInstruction1Image();
        _instructionImage2 = CreateInstruction2Image();
        _okButton = CreateOkButton();


        // Grid.Add takes column then row: column 1, rows 0 and 1.
        _mainLayout.Add(_welcomeText, 1, 0);
        _mainLayout.Add(activityIndicator, 1, 1);

        pageLayout.Children.Add(_mainLayout);

        Content = pageLayout;
    }

    private ActivityIndicator CreateActivityIndicator()
    {
        ActivityIndicator activityIndicator = new ActivityIndicator()
        {
            VerticalOptions = LayoutOptions.Center
        };
        activityIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "ThirdTextColor");
        // Binding both running and visibility to IsBusy makes the spinner disappear entirely when
        // not busy instead of leaving an empty gap.
        activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
        activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
        return activityIndicator;
    }

    private AnimatedButton CreateOkButton()
    {
        AnimatedButton okButton = new AnimatedButton()
        {
            CornerRadius = 6,
            HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, false),
            VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false)
        };
        okButton.SetDynamicResource(BackgroundColorProperty, "ButtonColor");
        okButton.SetDynamicResource(Button.TextColorProperty, "ButtonTextColor");
        // Caption and command both come from the binding context, so tapping runs its OkCommand.
        okButton.SetBinding(Button.TextProperty, "OkButtonText");
        okButton.SetBinding(Button.CommandProperty, "OkCommand");
        return okButton;
    }

    private Label CreateWelcomeText()
    {
        Label welcomeText = new Label()
        {
            FontAttributes = FontAttributes.None,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center,
            Margin = new Thickness(0, 25, 0, 0)
        };
        welcomeText.SetDynamicResource(Label.TextColorProperty, "ThirdTextColor");
        welcomeText.SetBinding(Label.TextProperty, "WelcomeText");
        return welcomeText;
    }

    private Label CreateInstructions1()
    {
        Label label = new Label
        {
            Margin = new Thickness(0, 0, 0, 10),
            LineBreakMode = LineBreakMode.WordWrap
        };
        label.SetDynamicResource(Label.TextColorProperty, "ThirdTextColor");
        label.SetBinding(Label.TextProperty, "Instructions1");
        return label;
    }

    private Image CreateInstruction1Image()
    {
        Image image = new Image()
        {
            Aspect = Aspect.AspectFit,
            Source = "instructions1.png"
        };
        return image;
    }


    private Label CreateInstructions2()
    {
        Label label = new Label
        {
            Margin = new Thickness(0, 0, 0, 10),
            LineBreakMode = LineBreakMode.WordWrap
        };
        label.SetDynamicResource(Label.TextColorProperty, "ThirdTextColor");
        label.SetBinding(Label.TextProperty, "Instructions2");
        return label;
    }

    private Image CreateInstruction2Image()
    {
        Image image = new Image()
        {
            Aspect = Aspect.AspectFit,
            Source = "instructions2.png"
        };
        return image;
    }

    /// <summary>
    /// Wraps a label above an image in a padded white panel; the content argument is not read here.
    /// </summary>
    private StackLayout CreateInstructionStack(Label instructions, Image image, View content)
    {
        StackLayout stack = new StackLayout()
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Padding = new Thickness(3),
            BackgroundColor = Colors.White
        };

        stack.Children.Add(instructions);
        stack.Children.Add(image);

        return stack;
    }


    protected override void OnSizeChanged(object sender, EventArgs e)
    {
        // Sizing runs before the early return so fonts and button width follow every size change.
        base.OnSizeChanged(sender, e);
        _welcomeText.FontSize = NormalFontSize;
        _instructions1.FontSize = NormalFontSize;
        _instructions2.FontSize = NormalFontSize;

        _instructionImage1.Aspect = Aspect.AspectFit;
        _instructionImage1.Aspect = Aspect.AspectFit;
        // One third of the content width with a floor of 200, e.g. width 900 gives 300 and width
        // 450 gives 200.
        _okButton.WidthRequest = Math.Max(200, Content.Width / 3);
        _okButton.FontSize = NormalFontSize;

        // The same label and image instances are wrapped on each call, so this guard keeps them
        // from being placed into the grid a second time.
        if (_instructionsAdded)
            return;
        _instructionsAdded = true;

        StackLayout stack1 = CreateInstructionStack(_instructions1, _instructionImage1, Content);
        // Spacing is taken from the panel's height at this moment, before it is laid out in the
        // grid.
        stack1.Spacing = StackSpacing(stack1);

        StackLayout stack2 = CreateInstructionStack(_instructions2, _instructionImage2, Content);
        stack2.Spacing = StackSpacing(stack2);
        // AddWithSpan takes row, column, row span: the first panel covers auto rows 2 and 3 and
        // the second rows 5 and 6, both in the middle column.
        _mainLayout.AddWithSpan(stack1, 2, 1, 2);
        _mainLayout.AddWithSpan(stack2, 5, 1, 2);
        // The button sits in column 1, row 7, the 3-star row below the panels.
        _mainLayout.Add(_okButton, 1, 7);
    }

    /// <summary>
    /// Returns 3% of the element's current height, e.g. a height of 400 gives spacing 12.
    /// </summary>
    private static double StackSpacing(VisualElement stack)
    {
        return stack.Height * 0.03;
    }

    /// <summary>
    /// Keeps the image's current width-to-height ratio while setting its width to half the content
    /// width, at least 300. For example, content 800 wide gives width 400; an image currently 200
    /// by 100 has ratio 2, so its height request becomes 200.
    /// </summary>
    private void ResizeImage(View content, Image ctrlImage)
    {
        double aspectRatio = ctrlImage.Width / ctrlImage.Height;
        double newWidth = Math.Max(300, (content.Width) / 2);
        ctrlImage.WidthRequest = newWidth;
        ctrlImage.HeightRequest = newWidth / aspectRatio;

    }

}
