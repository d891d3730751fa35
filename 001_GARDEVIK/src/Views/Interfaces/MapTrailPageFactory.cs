using Xamarin.Forms;

namespace GARDEVIK.Views.Interfaces
{
    /// <summary>
    /// Creates the map page of one trail; the caller sets TrailId.
    /// </summary>
    public static class MapTrailPageFactory
    {
        /// <summary>
        /// Returns the phone page on phones and the tablet page on every other idiom.
        /// </summary>
        public static IMapTrailPage Create()
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                return new Phone.MapTrailPage();
            }

            return new Tablet.MapTrailPage();
        }
    }
}
