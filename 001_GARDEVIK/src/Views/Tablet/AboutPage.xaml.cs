/*
 * Tablet about page that hides the status bar on each appearance, binds to its own view model, and
 * wires a back command before the view model fills Tiles.
 */
using Xamarin.Forms;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.Models;
using GARDEVIK.ViewModels;

namespace GARDEVIK.Views.Tablet
{
    public partial class AboutPage : ContentPage
    {
        private AboutViewModel _model;

        /// <summary>
        /// constructor
        /// </summary>
        public AboutPage()
        {
            InitializeComponent();
            _model = new AboutViewModel() { Page = this };
            BindingContext = _model;
        }

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            // Disabling navigation before awaiting Back keeps repeated taps from starting a second
            // back navigation while the first is still running.
            _model.CmdBack = new Command(async() =>
            {
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });
            _model.AddItems(Tiles, this);
            NavigationHelpers.EnableDelay();
        }
    }
}
