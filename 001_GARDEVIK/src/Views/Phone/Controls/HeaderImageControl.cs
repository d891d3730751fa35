using Xamarin.Forms;

namespace GARDEVIK.Views.Phone.Controls
{
    /// <summary>
    /// Logo header of the phone Dashboard and Anonymous pages; the picture is set through Source.
    /// </summary>
    public class HeaderImageControl : Image
    {
        #region Constructors

        public HeaderImageControl()
        {
            Aspect = Aspect.AspectFit;
            HeightRequest = 80;
        }

        #endregion
    }
}
