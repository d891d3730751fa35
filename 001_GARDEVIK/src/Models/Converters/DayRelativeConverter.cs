using System;
using System.Globalization;
using Xamarin.Forms;

namespace GARDEVIK.Models.Converters
{
    /// <summary>
    /// The weekday name of a date in the current culture, e.g. "Monday"; any other value is shown
    /// as its text.
    /// </summary>
    public class DayRelativeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime date ? date.ToString("dddd", culture) : value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
