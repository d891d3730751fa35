using Xamarin.Forms;

namespace GARDEVIK.Views.Interfaces
{
    /// <summary>
    /// Creates the trail list page of one day; the caller sets DayNumber.
    /// </summary>
    public static class MapDayPageFactory
    {
        /// <summary>
        /// Returns the phone page on phones and the tablet page on every other idiom.
        /// </summary>
        public static IMapDayPage Create()
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                return new Phone.MapDayPage();
            }

            return new Tablet.MapDayPage();
        }
    }
}
