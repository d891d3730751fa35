/*
 * A content view whose layout is defined entirely in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace GARDEVIK.Views.Tablet.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConferenceItemsControl : ContentView {
		public ConferenceItemsControl() {
			// Builds the child elements declared in the XAML.
			InitializeComponent();
		}
	}
}
