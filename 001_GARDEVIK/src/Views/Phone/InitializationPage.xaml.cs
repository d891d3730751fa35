/*
 * Startup page for the phone layout that decides where the app goes first. When shown, it hides
 * the status bar, waits for a real page size, registers notifications with the app's language code
 * and updates the catalog. If the catalog update fails, it shows a no-connection dialog and exits
 * the app. Otherwise it opens the rules page until the rules are accepted, then the dashboard if
 * any tours are stored, else the anonymous page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GARDEVIK.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARDEVIK.Views.Interfaces;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using GARDEVIK.Models.Extensions;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;

namespace GARDEVIK.Views.Phone
{
	public partial class InitializationPage : ContentPage, IInitializationPage
	{
		private InitializationViewModel _model;

		public InitializationPage()
		{
           InitializeComponent ();
            _model = new InitializationViewModel();
            BindingContext = _model;

            // Forwards every later resize, such as a rotation, so the view model's layout values
            // stay current.
            SizeChanged += (s, e) => { _model.SizeChangedPhone(Width, Height); };
		}

	    protected async override void OnAppearing ()
	    {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            // in case of phone size change
            while(Width < 1 || Height < 1)
            {
                // Width and Height stay below 1 until the first layout pass, so polling every 50
                // ms ensures the view model gets real dimensions before navigation.
                await Task.Delay(50);
                _model.SizeChangedPhone(Width, Height);
            }

	        var languageCode = (Application.Current as App).LanguageCode; 
	        await _model.RegisterNotifications (languageCode);

	        bool isCatalogUpdated = await _model.UpdateCatalog ();

	        if (!isCatalogUpdated)
	        {
	            await DialogHelpers.ShowWithOK(TranslationsHelper.GetString("NoInternetConnectionTitle"),TranslationsHelper.GetString("NoInternetConnectionContent"), this);
                DependencyService.Get<IExitable>().Exit();
                // Returning stops any navigation after the exit request.
                return;
	        }

            bool areRulesAccepted = await _model.HaveBeenRulesAlreadyAccepted();

            if (areRulesAccepted) 
            {
                SQLite.SQLiteAsyncConnection asyncConnection = new SQLite.SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);
                // At least one stored tour sends the user to the dashboard; zero tours leads to
                // the anonymous page.
                int numberOfTours = await asyncConnection.Table<Tour>().CountAsync();
                if (numberOfTours>0)
                {
                    await NavigationHelpers.PushAsync (this, new DashboardPage());
                }
                else
                {
                    await NavigationHelpers.PushAsync (this, new AnonymousPage());
                }
            }
            else 
            {
                await NavigationHelpers.PushAsync (this, new RulesPage());
            }
			NavigationHelpers.EnableDelay ();
		}
	}
}
