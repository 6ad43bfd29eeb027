// Stand-in for Xamarin.CommunityToolkit's IconTintColorEffect and TouchEffect
// (Xamarin.CommunityToolkit.Effects, XAML namespace http://xamarin.com/schemas/2020/toolkit),
// which no registry serves. Only the attached properties Evritro.Mobile.SppMobile's XAML sets are here.
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>
    /// Holds the colour an icon image is tinted with. A headless host draws no pixels, so the value
    /// is only kept on the element.
    /// </summary>
    public static class IconTintColorEffect
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(IconTintColorEffect), null);

        public static Color GetTintColor(BindableObject view) => (Color)view.GetValue(TintColorProperty);

        public static void SetTintColor(BindableObject view, Color value) => view.SetValue(TintColorProperty, value);
    }

    /// <summary>
    /// Runs Command when the element is tapped: a button's click, or a tap on any other view.
    /// </summary>
    public static class TouchEffect
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TouchEffect), null,
                propertyChanged: OnCommandChanged);

        public static ICommand GetCommand(BindableObject view) => (ICommand)view.GetValue(CommandProperty);

        public static void SetCommand(BindableObject view, ICommand value) => view.SetValue(CommandProperty, value);

        private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The tap handler is hooked once and reads the current command when it runs.
            if (oldValue != null)
            {
                return;
            }

            if (bindable is Button button)
            {
                button.Clicked += (s, e) => Run(button);
            }
            else if (bindable is View view)
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => Run(view);
                view.GestureRecognizers.Add(tap);
            }
        }

        private static void Run(BindableObject view)
        {
            var command = GetCommand(view);
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
