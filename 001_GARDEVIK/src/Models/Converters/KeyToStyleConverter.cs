using System;
using System.Globalization;
using Xamarin.Forms;

namespace GARDEVIK.Models.Converters
{
    /// <summary>
    /// Picks the tile icon style "ImgTile-{key}" from the application resources, e.g.
    /// "ImgTile-catalog"; a null or unknown key gives no style.
    /// </summary>
    public class KeyToStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string key && Application.Current.Resources.TryGetValue("ImgTile-" + key, out var style))
            {
                return style as Style;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
