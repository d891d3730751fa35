/*
 * Tablet settings page bound to its view model; each time it appears, it hides the status bar,
 * installs a guarded back command, then loads settings and fills the form, passing the language
 * picker and navigation.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARDEVIK.Models.Extensions;
using GARDEVIK.ViewModels;

using GARDEVIK.Views.Controls;
using GARDEVIK.Views.Tablet.Controls;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;

namespace GARDEVIK.Views.Tablet
{
	public partial class SettingsPage : ContentPage
	{
		private SettingsViewModel _model;

		public SettingsPage()
		{
			InitializeComponent();
			// The view model also holds this page.
			_model = new SettingsViewModel { Page = this };
			BindingContext = _model;
		}

        protected async override void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();
            _model.CmdBack = new Command(async () =>
            {
                // Disabling navigation before awaiting Back stops repeated taps from starting a
                // second back navigation.
                if(NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });

            _model.Load();
            _model.PopulateForm(PckLanguage, Navigation);

            NavigationHelpers.EnableDelay();
        }
	}
}
