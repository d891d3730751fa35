/*
 * Content view whose child controls are declared in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Tablet.Controls
{
    public partial class SlidesControlOneCmd : ContentView
    {
        public SlidesControlOneCmd()
        {
            // Builds those XAML-declared children.
            InitializeComponent();
        }
    }
}
