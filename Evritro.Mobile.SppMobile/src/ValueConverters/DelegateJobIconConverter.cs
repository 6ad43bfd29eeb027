/*
 * Maps a boolean to an icon from application resources: true gives the DelegateJob resource, and
 * anything else, including null or a non-bool value, gives DocIcon.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.ValueConverters
{
    public class DelegateJobIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Application.Current.Resources.TryGetValue("DocIcon", out var imageSource);

            if (value is bool && (bool)value)
            {
                // This overwrites the default fetched above, so DocIcon comes back only when this
                // branch is skipped.
                Application.Current.Resources.TryGetValue("DelegateJob", out imageSource);
            }

            return imageSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
