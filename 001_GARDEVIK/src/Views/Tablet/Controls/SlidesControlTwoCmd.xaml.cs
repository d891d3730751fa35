/*
 * Code-behind for a Xamarin.Forms view whose layout is defined in XAML.
 */
using Xamarin.Forms;

namespace GARDEVIK.Views.Tablet.Controls
{
    public partial class SlidesControlTwoCmd : ContentView
    {
        public SlidesControlTwoCmd()
        {
            // Builds the XAML-declared content; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
