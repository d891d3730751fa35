using GARDEVIK.Models.Interfaces;
using Xamarin.Forms;

namespace GARDEVIK.Views.Phone.Controls
{
    /// <summary>
    /// Menu tile of the phone home pages; its BindingContext is a TileViewModel, which TileHelper
    /// sets through ITileableControl.
    /// </summary>
    public partial class TileControl : ContentView, ITileableControl
    {
        #region Constructors

        /// <summary>
        /// Defines no properties; every XAML binding reads the TileViewModel context.
        /// </summary>
        public TileControl()
        {
            InitializeComponent();
        }

        #endregion
    }
}
