namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
    /// <summary>
    /// Represents mechanism of closing the application on each platform.
    /// </summary>
    public interface IExitable
    {
        /// <summary>
        /// Closes the application.
        /// </summary>
        void Exit();
    }
}
