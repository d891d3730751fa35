using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GARDEVIK.ViewModels;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;
using GARDEVIK.Models;
using GARDEVIK.Views.Interfaces;

namespace GARDEVIK.Views.Tablet
{
    /// <summary>
    /// Initialization Page.
    /// </summary>
    public partial class InitializationPage : ContentPage, IInitializationPage
    {
        #region Attributes

        /// <summary>
        /// Obtains the InitializationView Model.
        /// </summary>
        private InitializationViewModel _model;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public InitializationPage()
        {
            //Initialize Components.
            this.InitializeComponent();
            //Initialize the viewmodel.
            _model = new InitializationViewModel();
            // _model is assigned before the SizeChanged handler is attached, because that handler
            // uses it on every size change.
            this.BindingContext = _model;
            //Capture changes in ScreenSize.
            this.SizeChanged += (s, e) => { _model.SizeChangedTablet(this.Width, this.Height); };
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// When the page appears.
        /// </summary>
        protected async override void OnAppearing() {
            //Hide Statusbar.
            await DependencyService.Get<IStatusBarSupportable>().HideAsync ();
            //Wait until size is won on Tablets.
            while (this.Width < 1 || this.Height < 1) {
                // Polls every 50 ms because the page can appear before it has been sized. The loop
                // ends only once both width and height are at least 1, so nothing below runs on a
                // zero size.
                await Task.Delay (50);
                // Each pass also pushes the current size to the view model, so the model may
                // receive zero sizes before the real one.
                _model.SizeChangedTablet(this.Width, this.Height);
            }
            //Get device language.
            string languageCode = (Application.Current as App).LanguageCode;
            //Registrarse a las notificaciones segun el idioma del telefono.
            await _model.RegisterNotifications (languageCode);
            //Obtener el Catalogo de Tours y Destinos.
            bool isCatalogUpdated = await _model.UpdateCatalog ();
            //Si no hay conexion a internet.
            if (!isCatalogUpdated) {
                //Mostrar Mensaje.
                await DialogHelpers.ShowWithOK(TranslationsHelper.GetString("NoInternetConnectionTitle"), TranslationsHelper.GetString("NoInternetConnectionContent"), this);
                //Salir de la aplicacion.
                DependencyService.Get<IExitable>().Exit();
            }
            else {
                //Check if the user has already accepted the rules.
                bool alreadyAcceptedRule = await _model.HaveBeenRulesAlreadyAccepted ();
                // Rules come first. A user who has not accepted them goes to RulesPage however
                // many tours are stored.
                if (alreadyAcceptedRule) {
                    //Check weather the user already has tours or not.
                    int toursCount = await new SQLite.SQLiteAsyncConnection (Configuration.DATABASE_NAME, true).Table<Models.Database.Tour>().CountAsync();
                    // Zero locally stored tours means the guest page rather than the dashboard.
                    if (toursCount > 0) {
                        //Push to Dashboard Page.
                        await NavigationHelpers.PushAsync(this, new DashboardPage ());
                    } else {
                        //Push to Anonymous Page.
                        await NavigationHelpers.PushAsync(this, new AnonymousPage ());
                    }
                } else {
                    //If not then send it to the rules.
                    await NavigationHelpers.PushAsync(this, new RulesPage ());
                }
                // Reached only on the connected path, after the chosen page's push has been
                // awaited.
                NavigationHelpers.Enable ();
            }
        }

        #endregion
    }
}
