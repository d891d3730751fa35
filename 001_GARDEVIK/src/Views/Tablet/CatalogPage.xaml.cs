/*
 * Tablet catalog screen that builds and binds its view model, and resizes the slide items whenever
 * the page size changes. Each appearance hides the status bar, loads content for the app's
 * language code, sets a guarded back command, adds the items, then re-enables navigation after a
 * delay.
 */
using System;
using Xamarin.Forms;
using GARDEVIK.ViewModels;
using GARDEVIK.Models;
using Xamarin.Forms.Maps;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;

namespace GARDEVIK.Views.Tablet
{
	public partial class CatalogPage : ContentPage
	{
		CatalogViewModel _model;
        public CatalogPage()
        {
            InitializeComponent ();

            _model = new CatalogViewModel { Page = this };
            this.BindingContext = _model;

            this.SizeChanged += (s, e) =>
            {
                _model.UpdateSlideItemsSize (this, Items);
            };
        }

		protected async override void OnAppearing()
		{
			await DependencyService.Get<IStatusBarSupportable>(DependencyFetchTarget.GlobalInstance).HideAsync();
			string languageCode = (Application.Current as App).LanguageCode;
			await _model.Load(languageCode);

            _model.CmdBack = new Command(async ()=> {
                // Navigation is disabled before awaiting Back, so further taps during the back
                // navigation skip this branch and don't start a second one.
                if (NavigationHelpers.IsEnabled()) {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });
			_model.AddItems (Items, Navigation);

            NavigationHelpers.EnableDelay();
		}
	}
}
