using System;
using System.Globalization;
using Xamarin.Forms;

namespace GARDEVIK.Models.Converters
{
    /// <summary>
    /// A date written with the translated "DateFormat"; any other value is shown as its text.
    /// </summary>
    public class DayDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime date ? date.ToString(TranslationsHelper.GetString("DateFormat"), culture) : value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
