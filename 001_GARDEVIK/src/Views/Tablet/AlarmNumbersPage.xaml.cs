/*
 * Sets up the tablet alarm-numbers page: each time it appears, it hides the status bar, wires a
 * guarded back command, loads data for the app's language, then adds items and re-enables
 * navigation.
 */
using System;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using Xamarin.Forms;

namespace GARDEVIK.Views.Tablet
{
	public partial class AlarmNumbersPage : ContentPage
	{
		AlarmNumbersViewModel _model;

		public AlarmNumbersPage ()
		{
			InitializeComponent ();
			_model = new AlarmNumbersViewModel{ Page = this };
			BindingContext = _model;
		}

		protected override async void OnAppearing ()
		{
			await DependencyService.Get<IStatusBarSupportable> (DependencyFetchTarget.GlobalInstance).HideAsync ();
			string languageCode = (Application.Current as App).LanguageCode;
			_model.CmdBack = new Command (async () => {
				if (Models.NavigationHelpers.IsEnabled ()) {
					// Disabling navigation before awaiting Back keeps repeated taps from running
					// Back twice.
					Models.NavigationHelpers.Disable ();
					await _model.Back ();
				}
			});
			await _model.Load (languageCode);
			// Runs only after Load completes.
			_model.AddItems (Items, Navigation);
			Models.NavigationHelpers.EnableDelay ();
		}
	}
}
