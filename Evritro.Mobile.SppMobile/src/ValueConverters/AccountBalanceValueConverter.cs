/*
 * Formats an account's soft limit as a suffix such as " / 250", with no decimal places, or returns
 * an empty string when there is no account or no soft limit.
 */
using Evritro.Mobile.SppMobile.Models;
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.ValueConverters
{
    public class AccountBalanceValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var account = (UserAccount)value;

            return account is object && account.SoftLimit.HasValue ? string.Format(" / {0:0}", account.SoftLimit) : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
