using System;
using System.Globalization;
using Xamarin.Forms;

namespace GARDEVIK.Models.Converters
{
    /// <summary>
    /// The day of the month of a date, e.g. "12"; any other value is shown as its text.
    /// </summary>
    public class DayNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime date ? date.Day.ToString(culture) : value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
