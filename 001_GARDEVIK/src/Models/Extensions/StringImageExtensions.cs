using Xamarin.Forms;

namespace GARDEVIK.Models.Extensions
{
    /// <summary>
    /// Lets an image name be turned into an ImageSource as name.GetSource(fullPath).
    /// </summary>
    public static class StringImageExtensions
    {
        public static ImageSource GetSource(this string name, bool fullPath)
        {
            return LocalImageExtension.GetSource(name, fullPath);
        }
    }
}
