/*
 * Phone contact screen: the constructor binds a new view model to the page and relays size changes
 * to it. Each appearance hides the status bar, sets a guarded back command, loads content for the
 * app's language, builds tiles, then re-enables navigation.
 */
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using Xamarin.Forms;

namespace GARDEVIK.Views.Phone
{
    public partial class ContactPage : ContentPage
    {
        private ContactViewModel _model;

        public ContactPage()
        {
            InitializeComponent();
            this._model = new ContactViewModel
            {
                Page = this
            };
            BindingContext = _model;
            // Height and Width are read when the event fires, so the view model gets the page's
            // current size on every change.
            SizeChanged += (s, e) => _model.OnSizeChangedPhone(Height, Width, RootGrid);
        }

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();
            this._model.CmdBack = new Command(async () =>
            {
                // A tap while navigation is disabled returns without calling Back.
                if (!NavigationHelpers.IsEnabled())
                    return;
                NavigationHelpers.Disable();
                await this._model.Back();
            });
            string language = (Application.Current as App).LanguageCode;
            await this._model.Load(language);
            this._model.PrepareTiles(this.RootGrid, this);
            NavigationHelpers.EnableDelay();
        }
    }
}
