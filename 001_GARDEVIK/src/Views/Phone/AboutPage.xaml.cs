/*
 * Shows the about screen on phones: the constructor binds an AboutViewModel that holds the page
 * and receives each size change with the root grid. Each appearance hides the status bar, sets a
 * guarded back command and rebuilds the grid's tiles.
 */
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using GARDEVIK.Views.Phone.Controls;
using Xamarin.Forms;

namespace GARDEVIK.Views.Phone
{
	// (en) The AboutPage class.
	// (de) Die AboutPage Klasse.
	public partial class AboutPage : ContentPage
	{
		#region Fields

		private AboutViewModel _model;

		#endregion


		#region Constructor

		public AboutPage ()
		{
			InitializeComponent ();

			_model = new AboutViewModel { Page = this };

			BindingContext = _model;

			SizeChanged += (s, e) => 
			{
				_model.OnSizeChangedPhone (Height, Width, RootGrid);
			};
		}

		#endregion


		#region Lifecycle

		protected override async void OnAppearing ()
		{
			await DependencyService.Get<IStatusBarSupportable> ().HideAsync ();

			_model.CmdBack = new Command (async () => 
			{
				// Disabling before awaiting Back keeps repeated taps from starting a second back
				// navigation.
				if (NavigationHelpers.IsEnabled ())
				{
					NavigationHelpers.Disable ();

					await _model.Back ();
				}
			});

			RootGrid.RowDefinitions.Clear ();

			_model.PrepareTiles (this, RootGrid);

			NavigationHelpers.EnableDelay ();
		}

		#endregion
	}
}
