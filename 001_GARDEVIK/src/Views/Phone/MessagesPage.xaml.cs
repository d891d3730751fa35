/*
 * Runs the phone messages page: the constructor binds a MessagesViewModel, and each appearance
 * hides the status bar, loads data for the app's language code, sets a guarded back command,
 * passes the Messages element and navigation to the view model, then re-enables navigation after a
 * delay.
 */
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Phone
{
    public partial class MessagesPage: ContentPage
    {
        #region FIELDS

        private MessagesViewModel _model;

        #endregion Fields

        #region CONSTRUCTORS

        public MessagesPage()
        {
            InitializeComponent();
            this._model = new MessagesViewModel() {Page = this};
            this.BindingContext = this._model;
        }

        #endregion Constructors

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();
            this._model.Page = this;

            string languageCode = (Application.Current as App).LanguageCode;
            await this._model.Load(languageCode);                               
            
            this._model.CmdBack = new Command(async () =>
            {
                // Checking and then disabling the shared navigation flag lets repeated taps start
                // Back only once until navigation is enabled again.
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });

            this._model.AddMessages(Messages, Navigation);

            // Runs last, so navigation comes back only after loading and message setup are done.
            NavigationHelpers.EnableDelay();
        }
    }
}
