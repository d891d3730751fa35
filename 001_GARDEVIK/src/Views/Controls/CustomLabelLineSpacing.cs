using Xamarin.Forms;

namespace GARDEVIK.Views.Controls
{
    /// <summary>
    /// Label with wider line spacing, for the longer texts of the rules page.
    /// </summary>
    public class CustomLabelLineSpacing : Label
    {
        #region Constructors

        public CustomLabelLineSpacing()
        {
            LineHeight = 1.3;
        }

        #endregion
    }
}
