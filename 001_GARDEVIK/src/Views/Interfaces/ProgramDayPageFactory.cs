using Xamarin.Forms;

namespace GARDEVIK.Views.Interfaces
{
    /// <summary>
    /// Creates the programme page of one day; the caller sets DayNumber.
    /// </summary>
    public static class ProgramDayPageFactory
    {
        /// <summary>
        /// Returns the phone page on phones and the tablet page on every other idiom.
        /// </summary>
        public static IProgramDayPage Create()
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                return new Phone.ProgramDayPage();
            }

            return new Tablet.ProgramDayPage();
        }
    }
}
