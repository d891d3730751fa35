/*
 * Phone page for the rules view: it builds a view model holding a reference to this page and binds
 * to it, hides the status bar each time it appears, and turns the back button into a close-app
 * prompt.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using GARDEVIK.Views.Controls;

namespace GARDEVIK.Views.Phone
{
    public partial class RulesPage : ContentPage
    {
        private RulesViewModel _model;

        public RulesPage()
        {
            InitializeComponent();

            _model = new RulesViewModel
            {
                Page = this
            };
            BindingContext = _model;
        }

        protected async override void OnAppearing()
        {
            // Awaited, so navigation is enabled only after the status bar is hidden.
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();
            NavigationHelpers.Enable();
        }

        /// <summary>
        /// Override back button to offer closing the app
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // The override cannot await, so the dialog is queued on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await DialogHelpers.ShowCloseApplication(this);
            });

            // Returning true consumes the back press, so the page is not popped.
            return true;
        }
    }
}
