/*
 * Phone page code-behind that binds a new view model and, on each appearance, hides the status
 * bar, sets a back command, loads data for the app's language and adds items to the page's Items.
 */
using System;
using GARDEVIK.Models;
using GARDEVIK.ViewModels;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

namespace GARDEVIK.Views.Phone
{
    public partial class AlarmNumbersPage : ContentPage
    {
        private AlarmNumbersViewModel _model;

        public AlarmNumbersPage()
        {
            InitializeComponent();
            _model = new AlarmNumbersViewModel { Page = this };
            BindingContext = _model;
        }

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();
            var lang = (Application.Current as App).LanguageCode;
            // The shared navigation flag is disabled before awaiting Back, so repeated taps don't
            // start a second back navigation.
            _model.CmdBack = new Command(async () =>
               {
                   if (NavigationHelpers.IsEnabled())
                   {
                       NavigationHelpers.Disable();
                       await _model.Back();
                   }
               });
            await _model.Load(lang);
            // Runs only after Load finishes.
            _model.AddItems(Items, Navigation);
            NavigationHelpers.EnableDelay();
        }
    }
}
