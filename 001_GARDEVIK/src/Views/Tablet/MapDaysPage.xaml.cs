/*
 * Each time the page appears, it hides the status bar, sets up a back command, loads the view
 * model for the app's language and passes Items and Navigation to the model.
 */
using System;
using Xamarin.Forms;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms.Maps;
using GARDEVIK.ViewModels;

namespace GARDEVIK.Views.Tablet
{
    public partial class MapDaysPage : ContentPage
    {
        private MapDaysViewModel _model;

        public MapDaysPage()
        {
            InitializeComponent();
            _model = new MapDaysViewModel { Page = this };
            this.BindingContext = _model;
        }

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();
            var lang = (Application.Current as App).LanguageCode;

            // IsEnabled and Disable together stop a repeated tap from calling Back again while
            // navigation is disabled.
            _model.CmdBack = new Command(async () =>
            {
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });

            await _model.Load(lang);

            _model.AddItems(Items, Navigation);

           // Runs after loading and adding items finish.
           NavigationHelpers.EnableDelay();
        }
    }
}
