using Xamarin.Forms;

namespace GARDEVIK.Views.Interfaces
{
    /// <summary>
    /// Creates the start page; it is returned as a Page because it becomes App.MainPage.
    /// </summary>
    public static class InitializationPageFactory
    {
        /// <summary>
        /// Returns the phone page on phones and the tablet page on every other idiom.
        /// </summary>
        public static Page Create()
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                return new Phone.InitializationPage();
            }

            return new Tablet.InitializationPage();
        }
    }
}
