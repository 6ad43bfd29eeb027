using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.Converter
{
    /// <summary>
    /// Image size for a layout width, with the breakpoints of LayoutExtensions: 750 and wider gives
    /// 80, 400 to 749 gives 60, anything narrower 40.
    /// </summary>
    public class ImageSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var width = System.Convert.ToDouble(value ?? 0d, CultureInfo.InvariantCulture);

            if (width >= 750)
                return 80d;
            else if (width >= 400)
                return 60d;
            else
                return 40d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
