using System;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using Xamarin.Forms;

namespace GARDEVIK.Views.Tablet
{
    /// <summary>
    ///     Places list
    /// </summary>
    public partial class AttractionsPage : ContentPage
    {
        AttractionsViewModel _model;

        public AttractionsPage()
        {
            InitializeComponent();
            // The view model gets a reference to this page before it becomes the binding context.
            _model = new AttractionsViewModel { Page = this };
            BindingContext = _model;

            // Slide item sizes are recomputed whenever the page size changes, so the items follow
            // the page's current dimensions.
            SizeChanged += (s, e) =>
            {
                _model.UpdateSlideItemsSize(this, Items);
            };
        }

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            var languageCode = ((App)Application.Current).LanguageCode;
            // Loading is awaited first, so the back command and the items are set up only after
            // data for the app's current language is in.
            await _model.Load(languageCode);

            _model.CmdBack = new Command(async () =>
            {
                if (NavigationHelpers.IsEnabled())
                {
                    // Navigation is disabled before awaiting Back, so repeated taps while going
                    // back are ignored.
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });
            _model.AddItems(Items, Navigation);
            // This runs last, after the items have been added.
            NavigationHelpers.EnableDelay();
        }
    }
}
