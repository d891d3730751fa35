using Xamarin.Forms;

namespace GARDEVIK.Views.Controls
{
    /// <summary>
    /// Label limited to single line; longer text ends with an ellipsis.
    /// </summary>
    public class CustomizableLabel1Line : Label
    {
        #region Constructors

        public CustomizableLabel1Line()
        {
            MaxLines = 1;
            LineBreakMode = LineBreakMode.TailTruncation;
        }

        #endregion
    }
}
