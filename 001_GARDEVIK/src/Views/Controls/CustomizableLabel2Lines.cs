using Xamarin.Forms;

namespace GARDEVIK.Views.Controls
{
    /// <summary>
    /// Label limited to two lines; longer text ends with an ellipsis.
    /// </summary>
    public class CustomizableLabel2Lines : Label
    {
        #region Constructors

        public CustomizableLabel2Lines()
        {
            MaxLines = 2;
            LineBreakMode = LineBreakMode.TailTruncation;
        }

        #endregion
    }
}
