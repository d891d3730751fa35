using System.IO;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(GARDEVIK.Droid.AssetStream))]

namespace GARDEVIK.Droid
{
    /// <summary>
    /// Android implementation of IStreamable: opens a file of the app's Assets folder.
    /// </summary>
    public class AssetStream : IStreamable
    {
        public Stream GetStream(string filePath)
        {
            // Throws when the asset does not exist; callers fall back to another image source.
            return Forms.Context.Assets.Open(filePath);
        }
    }
}
