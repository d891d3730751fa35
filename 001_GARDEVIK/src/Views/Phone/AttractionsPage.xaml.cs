/*
 * Phone page that builds and binds its view model once, then on each appearance hides the status
 * bar, loads content for the app's language code, sets a guarded back command and passes the Items
 * element to the view model.
 */
using System;

using Xamarin.Forms;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using GARDEVIK.Models;

namespace GARDEVIK.Views.Phone
{
    public partial class AttractionsPage : ContentPage
    {
        private AttractionsViewModel _model;

        public AttractionsPage()
        {
            InitializeComponent();

            _model = new AttractionsViewModel() { Page = this };

            this.BindingContext = _model;
        }

        protected async override void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            string languageCode = (Application.Current as App).LanguageCode;

            await _model.Load(languageCode);

            _model.CmdBack = new Command(async () =>
            {
                if (NavigationHelpers.IsEnabled())
                {
                    // Navigation is disabled before awaiting Back, so further taps do nothing
                    // while IsEnabled stays false.
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });

            // This runs only after Load has been awaited.
            _model.AddItems(Items);

            NavigationHelpers.EnableDelay();
        }
    }
}
