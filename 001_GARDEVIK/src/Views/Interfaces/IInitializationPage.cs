namespace GARDEVIK.Views.Interfaces
{
    /// <summary>
    /// First page of the app, which prepares the data on start; marker with no members.
    /// </summary>
    public interface IInitializationPage
    {
    }
}
