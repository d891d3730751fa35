/*
 * A Xamarin.Forms view whose code only loads its XAML layout.
 */
using GARDEVIK.Models;
using Xamarin.Forms;

namespace GARDEVIK.Views.Phone.Controls
{
	public partial class ProgramDayControl : ContentView
	{
		public ProgramDayControl()
		{
			// Creates the child controls declared in the XAML.
			InitializeComponent();
		}
	}
}
