using Xamarin.Forms;

namespace GARDEVIK.Views.Controls
{
    /// <summary>
    /// One inbox row, on phone and tablet; its BindingContext is a MessageViewModel and a tap runs
    /// its CmdMain.
    /// </summary>
    public partial class MessagesControl : ContentView
    {
        #region Constructors

        public MessagesControl()
        {
            InitializeComponent();
        }

        #endregion
    }
}
