/*
 * Code-behind for a Xamarin.Forms view whose content is defined in XAML.
 */
using Xamarin.Forms;

namespace GARDEVIK.Views.Phone.Controls
{
	public partial class MapDaysControl : ContentView
	{
		public MapDaysControl()
		{
            // Builds the XAML-declared elements; without this call the view stays empty.
            this.InitializeComponent();
		}
	}
}
