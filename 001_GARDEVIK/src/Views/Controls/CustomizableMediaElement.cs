using Xamarin.Forms;

namespace GARDEVIK.Views.Controls
{
    /// <summary>
    /// Scanner preview on platforms without ZXing: a view for a platform renderer, which fills
    /// App.ScannedCode when it reads a code.
    /// </summary>
    public class CustomizableMediaElement : View
    {
    }
}
