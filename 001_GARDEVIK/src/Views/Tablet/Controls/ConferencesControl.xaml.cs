/*
 * A Xamarin.Forms view whose content is built from its XAML markup.
 */
using Xamarin.Forms;

namespace GARDEVIK.Views.Tablet.Controls
{
	public partial class ConferencesControl : ContentView
	{
		public ConferencesControl()
		{
            // Builds the XAML-declared children; named elements stay null until this runs.
            InitializeComponent ();
		}
	}
}
