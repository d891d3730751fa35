using Xamarin.Forms;
using GARDEVIK.Models.Images;
using Newtonsoft.Json;
using GARDEVIK.Models.Localization;
using GARDEVIK.Models.Pages;

namespace GARDEVIK.Views.Phone.Controls
{
    public partial class AlarmNumbersControl : ContentView
    {
        public AlarmNumbersControl()
        {
            // Builds the XAML layout; its bindings use the inherited BindingContext.
            InitializeComponent();
        }
    }
}
