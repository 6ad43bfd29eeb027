/*
 * Maps a bool to a style from the application resources, taking two candidate keys from the
 * converter parameter and falling back to a default key when the parameter cannot be used.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.ValueConverters
{
    public class SelectionHighlightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays the key when the parameter has no colon, or when it is null or not a string
            // and the cast or Contains call throws into the empty catch.
            var styleKey = "SelectionHighlight";
            try
            {
                // The parameter is "trueKey:falseKey". A true value selects the first key.
                // Anything else, or a non-bool value, selects the second.
                var paramString = (string)parameter;
                if (paramString.Contains(":"))
                {
                    // Parts after the second are ignored, so "a:b:c" uses "a" and "b".
                    var stylekeys = paramString.Split(':');
                    var dark = stylekeys[0];
                    styleKey = stylekeys[1];

                    if (value is bool)
                    {
                        return (Style)Application.Current.Resources[(bool)value ? dark : styleKey];
                    }
                    return (Style)Application.Current.Resources[styleKey];
                }
            }
            catch { }
            return (Style)Application.Current.Resources[styleKey];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
