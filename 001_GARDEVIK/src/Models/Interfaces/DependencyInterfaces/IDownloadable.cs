using System.Threading.Tasks;

namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
    /// <summary>
    /// Platform service saving a remote file locally; failures surface as faults of the returned
    /// task.
    /// </summary>
    public interface IDownloadable
    {
        /// <summary>
        /// Downloads given file from given url.
        /// </summary>
        /// <returns>Task without response, but it can return exception.</returns>
        /// <param name="url">URL of file to be downloaded.</param>
        /// <param name="fileName">Desired file name.</param>
        Task Download(string url, string fileName);
    }
}
