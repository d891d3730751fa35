using Xamarin.Forms;

namespace GARDEVIK.Models.Interfaces
{
    /// <summary>
    /// Tile controls expose their binding context so a tile view model can be attached.
    /// </summary>
    public interface ITileableControl
    {
        /// <summary>
        /// DataContext for screen control.
        /// </summary>
        object BindingContext { get; set; }
    }
}
