using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(GARDEVIK.Droid.Trace))]

namespace GARDEVIK.Droid
{
    /// <summary>
    /// Android implementation of ITraceable: the app's private files folder, where the database and downloaded images live.
    /// </summary>
    public class Trace : ITraceable
    {
        public string GetLocalFolderPath()
        {
            // Callers append file names directly, so the path ends with a separator.
            return Forms.Context.FilesDir.AbsolutePath + "/";
        }
    }
}
