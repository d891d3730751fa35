using System;
using System.Globalization;
using Xamarin.Forms;

namespace GARDEVIK.Models.Converters
{
    /// <summary>
    /// Background colour from the application resources: "BrushHighlightBackground" for true,
    /// "BrushBoxBackground" for false, e.g. to mark a favourite item.
    /// </summary>
    public class BoolToColorResourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var key = value is bool b && b ? "BrushHighlightBackground" : "BrushBoxBackground";
            return (Color)Application.Current.Resources[key];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
