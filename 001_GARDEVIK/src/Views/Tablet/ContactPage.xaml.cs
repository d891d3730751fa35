/*
 * Tablet contact screen that binds a ContactViewModel to itself and, on each appearance, hides the
 * status bar, wires a guarded back command, loads content for the app's language and fills Tiles.
 */
using System;
using GARDEVIK.Models;
using Xamarin.Forms;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms.Xaml;
using GARDEVIK.ViewModels;

namespace GARDEVIK.Views.Tablet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPage : ContentPage
    {
        ContactViewModel _model;

        public ContactPage()
        {
            InitializeComponent();
            _model  = new ContactViewModel() { Page = this };
            BindingContext = _model;
        }
        protected async override void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            // Back runs only while NavigationHelpers reports navigation enabled, and navigation is
            // disabled before Back starts.
            _model.CmdBack = new Command(async () =>
            {
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });

            var languageCode = ((App)Application.Current).LanguageCode;
            await _model.Load(languageCode);
            _model.AddItems(Tiles, this);
            // Navigation is re-enabled only after loading and tile creation have finished.
            NavigationHelpers.EnableDelay();
        }
    }
}
