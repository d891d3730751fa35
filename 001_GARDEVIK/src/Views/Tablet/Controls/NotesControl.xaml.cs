/*
 * Xamarin.Forms view whose content is defined in its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Tablet.Controls
{
    public partial class NotesControl : ContentView
    {
        public NotesControl()
        {
            // Builds the children declared in that XAML.
            InitializeComponent();
        }
    }
}
