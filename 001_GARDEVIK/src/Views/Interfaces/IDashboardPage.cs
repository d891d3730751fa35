namespace GARDEVIK.Views.Interfaces
{
    /// <summary>
    /// Home page shown when a tour is stored; marker with no members.
    /// </summary>
    public interface IDashboardPage
    {
    }
}
