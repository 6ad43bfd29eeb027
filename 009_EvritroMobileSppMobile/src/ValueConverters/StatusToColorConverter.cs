using System;
using System.Globalization;
using Xamarin.Forms;

namespace Evritro.Mobile.SppMobile.ValueConverters
{
    public class StatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var status = Color.Black;
            // Only Failed (red) and Succeeded (green) are coloured. Every other status stays
            // black. A value that is not this enum throws.
            switch((Models.StatusIndicator.StatusIndication)value)
            {
                case Models.StatusIndicator.StatusIndication.Failed:
                    status = Color.Red;
                    break;
                case Models.StatusIndicator.StatusIndication.Succeeded:
                    status = Color.Green;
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
