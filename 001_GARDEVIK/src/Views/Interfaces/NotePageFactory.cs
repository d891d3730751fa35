using Xamarin.Forms;

namespace GARDEVIK.Views.Interfaces
{
    /// <summary>
    /// Creates the page of one note; the caller sets NoteId.
    /// </summary>
    public static class NotePageFactory
    {
        /// <summary>
        /// Returns the phone page on phones and the tablet page on every other idiom.
        /// </summary>
        public static INotePage Create()
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                return new Phone.NotePage();
            }

            return new Tablet.NotePage();
        }
    }
}
