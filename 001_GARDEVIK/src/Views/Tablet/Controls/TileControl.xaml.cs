/*
 * Xamarin.Forms content view whose children are built from its paired XAML markup at construction.
 */
using Xamarin.Forms;

namespace GARDEVIK.Views.Tablet.Controls
{
    public partial class TileControl : ContentView
    {
        public TileControl()
        {
            InitializeComponent();
        }
    }
}
