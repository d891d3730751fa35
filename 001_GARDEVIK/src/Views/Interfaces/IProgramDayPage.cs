/*
 * Exposes a settable day number for a page showing one day's program.
 */
namespace GARDEVIK.Views.Interfaces
{
    public interface IProgramDayPage
    {
        int DayNumber { get; set; }
    }
}
