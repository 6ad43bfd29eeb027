using System;
using System.Globalization;
using Evritro.Mobile.SppMobile.Extensions;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.Converter
{
    /// <summary>
    /// The image of a print result: "TestPrintSuccess" for Success, "TestPrintFailed" otherwise,
    /// taken from the application resources or, when absent, from the image files of those names.
    /// </summary>
    public class PrintResultImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is PrintResult result && result == PrintResult.Success
                ? ResourceExtensions.GetImageSource("TestPrintSuccess", "test_print_success.png")
                : ResourceExtensions.GetImageSource("TestPrintFailed", "test_print_failed.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
