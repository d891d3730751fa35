/*
 * Xamarin.Forms view that adds no behaviour beyond loading its XAML layout.
 */
using Xamarin.Forms;

namespace GARDEVIK.Views.Tablet.Controls
{
    public partial class ConferenceDaysControl : ContentView
    {
        public ConferenceDaysControl()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
