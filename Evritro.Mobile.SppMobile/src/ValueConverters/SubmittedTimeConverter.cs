/*
 * Shows how long ago a time was as a short label in the largest non-zero unit (days, hours,
 * minutes or seconds), measured against the current UTC time.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.ValueConverters
{
    public class SubmittedTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-date value skips this block and gets an empty string.
            if (value is DateTime?)
            {
                var time = DateTime.UtcNow - (DateTime)value;
                // For 1 day 3 hours ago the result is "1d"; for 45 minutes 10 seconds ago it is
                // "45m".
                if(time.Days > 0)
                {
                    return string.Format("{0}d", time.Days);
                }
                else if (time.Hours > 0)
                {
                    return string.Format("{0}h", time.Hours);
                }
                else if (time.Minutes > 0)
                {
                    return string.Format("{0}m", time.Minutes);
                }
                
                return string.Format("{0}s", time.Seconds);
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
