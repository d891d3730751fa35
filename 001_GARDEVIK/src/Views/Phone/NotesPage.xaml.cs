/*
 * Shows the phone notes screen: its view model points back to this page, and each time the page
 * appears it hides the status bar, sets a guarded back command, loads data for the app language
 * and fills the Notes view.
 */
using System;
using GARDEVIK.Models;
using GARDEVIK.ViewModels;
using Xamarin.Forms;

namespace GARDEVIK.Views.Phone
{
    public partial class NotesPage : ContentPage
    {
        private NotesViewModel _model;
        public NotesPage()
        {
            InitializeComponent();

            _model = new NotesViewModel
            {
                Page = this
            };

            BindingContext = _model;
        }

        protected override async void OnAppearing()
        {
            await DependencyService.Get<Models.Interfaces.DependencyInterfaces.IStatusBarSupportable>().HideAsync();

            var lang = (Application.Current as App).LanguageCode;

            var cmdBack = new Command(async () =>
            {
                // Checking and then disabling navigation right away stops repeated taps from
                // starting more than one back navigation.
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });

            this._model.CmdBack = cmdBack;
            
            // Load is awaited so that AddItems runs only after it finishes.
            await _model.Load(lang);

            _model.AddItems(Notes, this.Navigation);

            NavigationHelpers.EnableDelay();
        }
    }
}
