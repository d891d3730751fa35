using Xamarin.Forms;

namespace GARDEVIK.Views.Interfaces
{
    /// <summary>
    /// Creates the home page shown when a tour is stored.
    /// </summary>
    public static class DashboardPageFactory
    {
        /// <summary>
        /// Returns the phone page on phones and the tablet page on every other idiom.
        /// </summary>
        public static IDashboardPage Create()
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                return new Phone.DashboardPage();
            }

            return new Tablet.DashboardPage();
        }
    }
}
