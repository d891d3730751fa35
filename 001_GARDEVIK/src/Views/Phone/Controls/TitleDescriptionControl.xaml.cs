using Xamarin.Forms;

namespace GARDEVIK.Views.Phone.Controls
{
    public partial class TitleDescriptionControl : ContentView
    {
        public TitleDescriptionControl()
        {
            // Builds the child views from the paired XAML before anything touches them.
            InitializeComponent();
        }
    }
}
