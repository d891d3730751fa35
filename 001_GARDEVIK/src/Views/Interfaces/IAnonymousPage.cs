namespace GARDEVIK.Views.Interfaces
{
    /// <summary>
    /// Home page shown when no tour is stored; marker with no members.
    /// </summary>
    public interface IAnonymousPage
    {
    }
}
