/*
 * Code-behind for a Xamarin.Forms view whose only work is loading its XAML layout when
 * constructed.
 */
using GARDEVIK.Models.Extensions;
using GARDEVIK.Models.Interfaces;
using GARDEVIK.ViewModels;
using Xamarin.Forms;

namespace GARDEVIK.Views.Phone.Controls
{
    public partial class ConferencesControl : ContentView
    {
        public ConferencesControl()
        {
            // Builds the elements declared in the paired XAML; named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
