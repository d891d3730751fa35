/*
 * Phone page that creates its view model, hands it this page and binds to it. Each time the page
 * appears, it hides the status bar, sets a guarded back command, awaits loading for the app's
 * language code, adds items, then re-enables navigation.
 */
using System;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapDaysPage
    {
        private MapDaysViewModel _model;

        public MapDaysPage()
        {
            InitializeComponent();

            _model = new MapDaysViewModel
            {
                Page = this
            };

            BindingContext = _model;
        }


        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            string languageCode = (Application.Current as App).LanguageCode;

            // The command is replaced on every appearance. Disable runs before Back, so a repeated
            // tap fails the IsEnabled check until navigation is enabled again.
            _model.CmdBack = new Command(async () =>
            {
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });

            await _model.Load(languageCode);
            _model.AddItems(Items, Navigation);

            // This runs only after loading and adding items have finished.
            NavigationHelpers.EnableDelay();
        }
    }
}
