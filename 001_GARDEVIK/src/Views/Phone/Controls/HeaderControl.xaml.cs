using Xamarin.Forms;

namespace GARDEVIK.Views.Phone.Controls
{
    public partial class HeaderControl : ContentView
    {
        #region Constructors

        /// <summary>
        /// Unlike the tablet header, the context is not set to the control itself: HeaderTitle
        /// and CmdBack are read from the page's view model, inherited or passed as BindingContext.
        /// </summary>
        public HeaderControl()
        {
            InitializeComponent();
        }

        #endregion
    }
}
