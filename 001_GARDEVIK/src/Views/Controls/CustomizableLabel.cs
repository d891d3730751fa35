using Xamarin.Forms;

namespace GARDEVIK.Views.Controls
{
    /// <summary>
    /// Multi-line description label of the slides; a plain word-wrapping Label under its own name.
    /// </summary>
    public class CustomizableLabel : Label
    {
    }
}
