/*
 * A BoxView that adds a bindable double, BadgeCornerRadius, which defaults to 0.0 and flows one
 * way from its binding source.
 */
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.Renderers
{
    public class CircleView : BoxView
    {
        public static readonly BindableProperty BadgeCornerRadiusProperty =
            BindableProperty.Create(nameof(BadgeCornerRadius), typeof(double), typeof(CircleView), 0.0,
                BindingMode.OneWay);

        public double BadgeCornerRadius
        {
            set
            {
                // Writes only when the value differs, so setting the current radius again triggers
                // nothing.
                if (BadgeCornerRadius != value)
                {
                    SetValue(BadgeCornerRadiusProperty, value);
                    OnPropertyChanged(nameof(BadgeCornerRadius));
                }
            }
            get => (double)GetValue(BadgeCornerRadiusProperty);
        }
    }
}
