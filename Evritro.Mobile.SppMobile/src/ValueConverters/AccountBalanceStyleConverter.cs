/*
 * Picks a named application Style for an account balance from a multi-binding of balance, limit
 * and a user-limits flag, colouring by how much of the limit has been used.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.ValueConverters
{
    public class AccountBalanceStyleConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            string styleKey = "Green";

            var warningPercent = 1;
            
            try
            {
                var balance = value[0] is null ? decimal.Zero : (decimal)value[0];
                var limit = (int?)value[1];
                var userLimits = (bool)(value[2] != null ? (bool)value[2] : false);

                if (limit is null)
                {
                    styleKey = userLimits ? "White" : "Black";
                }
                else
                {
                    // With limit 100, a balance of 80 gives 0.8 (Orange) and 120 gives 1.2 (Red);
                    // a zero limit uses the raw balance as the ratio.
                    var percent = limit == 0 ? balance : balance / limit;

                    if(percent > 0.7M)
                    {
                        styleKey = "Orange";
                    }
                    // This is checked after the 0.7 test, so Red replaces Orange once the ratio
                    // exceeds 1.
                    if (percent > warningPercent)
                    {
                        styleKey = "Red";
                    }
                }
            }
            catch { }

            // A failed cast or a missing binding value ends up here with the key still Green.
            return (Style)Application.Current.Resources[styleKey];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
