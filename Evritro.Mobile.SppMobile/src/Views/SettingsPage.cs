/*
 * Builds a settings screen in code, taking its texts, the admin-mode toggle and the done action
 * from bindings on the page's binding context. The constructor creates a title label and a done
 * button, gets the admin-mode label, switch row and note from three helper methods, and places all
 * five in a compatibility RelativeLayout. Each child is centred horizontally with XCentered and
 * put below the previous one with Spacing, so the vertical order follows the chain of
 * RelativeToView constraints. Every font size goes through RelativeFontSize, which reads the fixed
 * resolution field.
 */
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Constraint = Microsoft.Maui.Controls.Compatibility.Constraint;
using RelativeLayout = Microsoft.Maui.Controls.Compatibility.RelativeLayout;

namespace Evritro.Mobile.SppMobile.Views
{
    [View]
    public class SettingsPage : BasePage
    {
        /// <summary>
        /// Spacing trimmed from Spacing(): nothing on iOS, 10 elsewhere.
        /// </summary>
        readonly double spacing = DeviceInfo.Platform == DevicePlatform.iOS ? 0 : 10;
        /// <summary>
        /// Converts points to units at the fixed resolution, e.g. 10 pt gives 160 * 10 / 72, about
        /// 22.2.
        /// </summary>
        double RelativeFontSize(double ptSize) => _resolution * ptSize / 72.0;

        /// <summary>
        /// Declared after RelativeFontSize but read only when that is called, so the value is set
        /// by then.
        /// </summary>
        readonly double _resolution = 160.0;

        public SettingsPage()
        {
            // Binds the page title to the view model's Title, the same property the title label
            // shows below.
            this.SetBinding(TitleProperty, "Title");
            BackgroundColor = Colors.White;

            var titleLabel = new Label
            {
                FontSize = RelativeFontSize(10),
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, false),
                TextColor = Color.FromHex("000000")
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");

            var doneButton = new AnimatedButton
            {
                CornerRadius = 2,
                FontSize = RelativeFontSize(7),
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, false),
                VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false),
                WidthRequest = 200,
                HeightRequest = 40
            };
            // The caption and the command both come from the view model, so pressing the button
            // runs DoneCommand.
            doneButton.SetBinding(Button.TextProperty, "DoneCommandTitle");
            doneButton.SetBinding(Button.CommandProperty, "DoneCommand");

            // Content is a RelativeLayout holding the title, the admin controls and the done button,
            // stacked top to bottom.
            var mainLayout = new RelativeLayout();
            var adminModeLabel = CreateAdminModeLabel();
            var adminModeSwitch = CreateAdminModeSwitch();
            var adminModeNote = CreateAdminModeNote();
            // The title's Y depends only on the parent, e.g. 600 high on iOS gives 30 - 0 = 30;
            // each later child is positioned from the bottom of the one before it.
            mainLayout.Children.Add(titleLabel,
                Constraint.RelativeToParent(p => XCentered(p, titleLabel)),
                Constraint.RelativeToParent(p => Spacing(p)));
            // Y is the title's Y plus its height plus one Spacing, so the label moves down
            // whenever the title grows.
            mainLayout.Children.Add(adminModeLabel,
                Constraint.RelativeToParent(p => XCentered(p, adminModeLabel)),
                Constraint.RelativeToView(titleLabel, (p, v) => v.Y + v.Height + Spacing(p)));
            mainLayout.Children.Add(adminModeSwitch,
                Constraint.RelativeToParent(p => XCentered(p, adminModeSwitch)),
                Constraint.RelativeToView(adminModeLabel, (p, v) => v.Y + v.Height + Spacing(p)));
            mainLayout.Children.Add(adminModeNote,
                Constraint.RelativeToParent(p => XCentered(p, adminModeNote)),
                Constraint.RelativeToView(adminModeSwitch, (p, v) => v.Y + v.Height + Spacing(p)));
            // The button hangs off the note, so changing the note's text or font shifts the button
            // as well.
            mainLayout.Children.Add(doneButton,
                Constraint.RelativeToParent(p => XCentered(p, doneButton)),
                Constraint.RelativeToView(adminModeNote, (p, v) => v.Y + v.Height + Spacing(p)));
            // The layout becomes the page content only once all five children and their
            // constraints are added.
            Content = mainLayout;
        }

        /// <summary>
        /// Returns a horizontal row with a bold caption bound to AdminModeSwitchTitle followed by
        /// the switch; the layout positions and centres the row as one view.
        /// </summary>
        View CreateAdminModeSwitch()
        {
            var stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            var skeletonModeTitle = new Label
            {
                FontSize = RelativeFontSize(7),
                TextColor = Color.FromHex("000000"),
                FontAttributes = FontAttributes.Bold
            };
            skeletonModeTitle.SetBinding(Label.TextProperty, "AdminModeSwitchTitle");

            var skeletonMode = new Switch();
            // Switch.IsToggled binds two-way by default, so toggling the switch writes
            // AdminModeEnabled back to the view model.
            skeletonMode.SetBinding(Switch.IsToggledProperty, "AdminModeEnabled");
            stack.Children.Add(skeletonModeTitle);
            stack.Children.Add(skeletonMode);
            return stack;
        }

        /// <summary>
        /// Caption above the switch row, one point larger than the row's caption and the note, e.g.
        /// 8 pt gives about 17.8 units.
        /// </summary>
        View CreateAdminModeLabel()
        {
            var titleModeLabel = new Label
            {
                FontSize = RelativeFontSize(8),
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                TextColor = Color.FromHex("000000")
            };

            titleModeLabel.SetBinding(Label.TextProperty, "AdminModeTitle");
            return titleModeLabel;
        }

        /// <summary>
        /// Note placed between the switch row and the done button, with its text bound to
        /// AdminModeNote.
        /// </summary>
        View CreateAdminModeNote()
        {
            var titleModeNote = new Label
            {
                FontSize = RelativeFontSize(7),
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, false),
                TextColor = Color.FromHex("000000")
            };

            titleModeNote.SetBinding(Label.TextProperty, "AdminModeNote");
            return titleModeNote;
        }

        /// <summary>
        /// 5% of the parent height less the platform spacing, e.g. 600 high on Android gives 30 -
        /// 10 = 20.
        /// </summary>
        double Spacing(View parent)
            => (parent.Height * 0.05) - spacing;

        /// <summary>
        /// Left offset that centres target in parent, e.g. 360 and 200 give 80; both widths must
        /// already be laid out.
        /// </summary>
        double XCentered(View parent, View target)
            => (parent.Width / 2) - (target.Width / 2);
    }
}
