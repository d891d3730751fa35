using Xamarin.Forms;

namespace GARDEVIK.Views.Interfaces
{
    /// <summary>
    /// Creates the home page shown when no tour is stored.
    /// </summary>
    public static class AnonymousPageFactory
    {
        /// <summary>
        /// Returns the phone page on phones and the tablet page on every other idiom.
        /// </summary>
        public static IAnonymousPage Create()
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                return new Phone.AnonymousPage();
            }

            return new Tablet.AnonymousPage();
        }
    }
}
