/*
 * Xamarin.Forms content view whose constructor only builds the layout from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Tablet.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class SlidesControlNoCmd: ContentView
	{
      
		public SlidesControlNoCmd()
		{
			InitializeComponent();
           
		}
	}

}
