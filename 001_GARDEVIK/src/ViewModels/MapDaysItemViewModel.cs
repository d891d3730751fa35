namespace GARDEVIK.ViewModels
{
    /// <summary>
    /// One day of the maps: its number, title and the names of its trails, in the same row shape
    /// as a programme day.
    /// </summary>
    public class MapDaysItemViewModel : ProgramDaysItemViewModel
    {
    }
}
