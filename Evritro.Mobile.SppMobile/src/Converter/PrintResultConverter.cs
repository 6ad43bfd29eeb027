using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.Converter
{
    /// <summary>
    /// True for every print result other than Success, so the hints on how to print to the secure
    /// printer show after a failed or impossible test print.
    /// </summary>
    public class PrintResultConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is PrintResult result && result != PrintResult.Success;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
