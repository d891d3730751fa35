namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
    /// <summary>
    /// Represents parental tracing service for each platform.
    /// </summary>
    public interface ITraceable
    {
        /// <summary>
        /// Gets local folder path.
        /// </summary>
        string GetLocalFolderPath();
    }
}
