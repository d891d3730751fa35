using Xamarin.Forms;

namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
    /// <summary>
    /// Platform service measuring a local image's natural size before it is laid out.
    /// </summary>
    public interface IImageSizeable
    {
        /// <summary>
        /// Determines the size of the image in its natural size.
        /// </summary>
        /// <param name="fileName">Local file name.</param>
        Size GetSize(string fileName);
    }
}
