// Stand-in for Xamarin.Forms.PancakeView's PancakeView, which no registry serves: a MAUI Border
// whose rounded corners follow CornerRadius, the only PancakeView property Evritro.Mobile.SppMobile sets.
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : Border
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius),
                propertyChanged: (b, o, n) => ((PancakeView)b).StrokeShape = new RoundRectangle { CornerRadius = (CornerRadius)n });

        public PancakeView()
        {
            StrokeThickness = 0;
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
