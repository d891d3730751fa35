using System;
using System.Globalization;
using Xamarin.Forms;

namespace GARDEVIK.Models.Converters
{
    /// <summary>
    /// Negates a bool, e.g. to show the empty-state box while a list has no items.
    /// </summary>
    public class BoolNegatedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
