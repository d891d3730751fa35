/*
 * Exposes a settable day number for a page showing one day's map.
 */
namespace GARDEVIK.Views.Interfaces
{
    public interface IMapDayPage
    {
        int DayNumber { get; set; }
    }
}
