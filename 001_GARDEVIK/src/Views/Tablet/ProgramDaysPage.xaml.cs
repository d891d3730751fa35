/*
 * Tablet page that, on each appearance, hides the status bar, wires a back command, loads the view
 * model in the app's language and hands the loaded items to the view model along with the page's
 * Navigation.
 */
using System;
using Xamarin.Forms;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using GARDEVIK.Models;

namespace GARDEVIK.Views.Tablet
{
	public partial class ProgramDaysPage : ContentPage
	{
		ProgramDaysViewModel _model;

		public ProgramDaysPage()
		{
			InitializeComponent();
			_model = new ProgramDaysViewModel() { Page = this };
			BindingContext = _model;
		}

		protected override async void OnAppearing()
		{
			await DependencyService.Get<IStatusBarSupportable>().HideAsync();
			string languageCode = (Application.Current as App).LanguageCode;
			_model.CmdBack = new Command(async () =>
				{
					if (NavigationHelpers.IsEnabled())
					{
						// Disabling first makes repeated taps skip Back until navigation is
						// enabled again.
						NavigationHelpers.Disable();
						await _model.Back();
					}
				});

			await _model.Load(languageCode);
			_model.AddItems(Items, Navigation);
			// This runs only after loading and adding items finish.
			NavigationHelpers.EnableDelay();
		}
	}
}
