using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.ValueConverters
{
    /// <summary>
    /// Tells whether the singular or the plural label fits a count. With parameter "Single" the
    /// result is true for a count of 1; with "Plural" it is true for any other count, so 0 and 2
    /// pages both take the plural label.
    /// </summary>
    public class PluralStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var count = System.Convert.ToInt32(value ?? 0, CultureInfo.InvariantCulture);
            var single = count == 1;

            return string.Equals((string)parameter, "Single", StringComparison.OrdinalIgnoreCase) ? single : !single;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
