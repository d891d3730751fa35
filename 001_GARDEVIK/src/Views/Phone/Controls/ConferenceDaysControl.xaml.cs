/*
 * A phone-sized view whose content comes entirely from its XAML markup.
 */
using Xamarin.Forms;
using GARDEVIK.Models;

namespace GARDEVIK.Views.Phone.Controls
{
	public partial class ConferenceDaysControl : ContentView
	{
		public ConferenceDaysControl ()
		{
			// Loads the paired XAML and builds the child elements it declares.
			InitializeComponent ();
		}
	}
}
