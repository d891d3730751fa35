/*
 * Hides the status bar each time the tablet messages page appears, reloads its view model for the
 * app's current language, and then hands the page's message and gallery controls to the model to
 * fill.
 */
using System;
using GARDEVIK.Models;
using GARDEVIK.Models.Extensions;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using GARDEVIK.Views.Tablet.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Tablet
{
    public partial class MessagesPage : ContentPage
    {
        private MessagesViewModel _model;

        public MessagesPage()
        {
            InitializeComponent();
            _model = new MessagesViewModel {Page = this};
            BindingContext = _model;
        }

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();
            _model.Page = this;
            var languageCode = ((App)Application.Current).LanguageCode;
            // Awaited first, so the back command and AddMessages run only after loading finishes.
            await _model.Load(languageCode);
            _model.CmdBack = new Command(async () =>
            {
                // Disabling before awaiting Back makes later taps skip Back until navigation is
                // re-enabled.
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });
            _model.AddMessages(Messages,Navigation,Gallery, galleryContainer);
            NavigationHelpers.EnableDelay();
        }
    }
}
