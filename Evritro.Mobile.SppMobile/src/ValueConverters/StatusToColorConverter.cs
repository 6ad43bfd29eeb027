/*
 * Turns a status indication into a text colour: Failed is red, Succeeded is green, and every other
 * status is black.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Evritro.Mobile.SppMobile.ValueConverters
{
    public class StatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Black stays as the result for any enum value that has no case of its own below.
            var status = Colors.Black;
            switch((Models.StatusIndicator.StatusIndication)value)
            {
                case Models.StatusIndicator.StatusIndication.Failed:
                    status = Colors.Red;
                    break;
                case Models.StatusIndicator.StatusIndication.Succeeded:
                    status = Colors.Green;
                    break;
            }

            return status;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
