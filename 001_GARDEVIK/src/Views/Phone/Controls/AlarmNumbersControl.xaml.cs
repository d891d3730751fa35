/*
 * A Xamarin.Forms view whose layout comes from its paired XAML file.
 */
using Xamarin.Forms;
using Newtonsoft.Json;

namespace GARDEVIK.Views.Phone.Controls
{
    public partial class AlarmNumbersControl : ContentView
    {
        public AlarmNumbersControl()
        {
            // Builds the XAML-defined children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
