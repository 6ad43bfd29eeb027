using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.ValueConverters
{
    /// <summary>
    /// Picks the style of a list row from its Selected flag: "SelectedListItem" when selected,
    /// "ListItem" otherwise. As a multi-value converter the second value is the Restricted flag,
    /// and an unselected restricted row takes "RestrictedListItem". A key missing from the
    /// application resources gives no style.
    /// </summary>
    public class SelectionStyleConverter : IValueConverter, IMultiValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return FindStyle(value is bool selected && selected ? "SelectedListItem" : "ListItem");
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var selected = values.Length > 0 && values[0] is bool isSelected && isSelected;
            var restricted = values.Length > 1 && values[1] is bool isRestricted && isRestricted;

            if (!selected && restricted)
            {
                return FindStyle("RestrictedListItem");
            }

            return FindStyle(selected ? "SelectedListItem" : "ListItem");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static Style FindStyle(string key)
        {
            Application.Current.Resources.TryGetValue(key, out var style);
            return style as Style;
        }
    }
}
