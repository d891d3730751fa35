/*
 * Reusable Xamarin.Forms view whose content and layout come wholly from its XAML markup.
 */
using Xamarin.Forms;

namespace GARDEVIK.Views.Phone.Controls
{
    public partial class ProgramDaysControl : ContentView
    {
        public ProgramDaysControl()
        {
            InitializeComponent();
        }
    }
}
