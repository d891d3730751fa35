using System.IO;

namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
    /// <summary>
    /// Platform service opening a file from the app's bundled assets as a stream.
    /// </summary>
    public interface IStreamable
    {
        /// <summary>
        /// Reads file by given filePath from assets folder.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="filePath">File path.</param>
        Stream GetStream(string filePath);
    }
}
