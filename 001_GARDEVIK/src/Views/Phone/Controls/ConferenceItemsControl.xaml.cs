/*
 * Xamarin.Forms ContentView whose constructor only builds the layout declared in its paired XAML.
 */
using Xamarin.Forms;

namespace GARDEVIK.Views.Phone.Controls
{
    public partial class ConferenceItemsControl : ContentView
    {
        public ConferenceItemsControl()
        {
            InitializeComponent();
        }
    }
}
