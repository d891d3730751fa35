/*
 * Tablet page that, on each appearance, hides the status bar, has its view model download tour
 * data for the access code and scanned flag, then navigates by the result. AccessCode and
 * IsScanned should be set before the page appears, since OnAppearing reads them. On success it
 * counts stored Tour rows to choose the dashboard or the anonymous page; on failure it pops a
 * modal or exits.
 */
using System;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SQLite;

using GARDEVIK.ViewModels;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.Models.Database;

namespace GARDEVIK.Views.Tablet
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePage : ContentPage, Interfaces.IUpdatePage
    {
		#region Variables
		UpdateViewModel _model;
		string _accessCode;
		public string AccessCode
		{
			get
			{
				return _accessCode;
			}
			set
			{
				// Ordinal comparison; assigning an equal string raises no change notification.
				if(string.Equals(_accessCode, value, StringComparison.Ordinal)) return;

				_accessCode = value;
				OnPropertyChanged(nameof(AccessCode));
			}
		}

		bool _isScanned;
		public bool IsScanned
		{
			get
			{
				return _isScanned;
			}
			set
			{
				if(object.Equals(_isScanned, value)) return;

				_isScanned = value;
				OnPropertyChanged(nameof(IsScanned));
			}
		}
		#endregion

		#region Constructor/Destructor
        public UpdatePage()
        {		
			InitializeComponent();

			// The view model keeps a reference back to this page.
			_model = new UpdateViewModel() { Page = this };

			BindingContext = _model;
        }
		#endregion

		#region Overrides
		protected override bool OnBackButtonPressed()
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				await DialogHelpers.ShowCloseApplication(this);
			});
			// Returning true blocks default back navigation; the close dialog is queued on the
			// main thread instead.
			return true;
		}

		protected override async void OnAppearing()
		{
			await DependencyService.Get<IStatusBarSupportable>().HideAsync();

			var isDownloaded = await _model.DownloadTourData(AccessCode, IsScanned);

			if(isDownloaded)
			{
				var connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);
				var count = await connection.Table<Tour>().CountAsync();

				// Any stored Tour row, even one, leads to the dashboard.
				if(count > 0)
				{
					await Navigation.PushModalAsync(new DashboardPage(), false);
				}
				else
				{
					await Navigation.PushModalAsync(new AnonymousPage(), false);
				}
			}
			else
			{
				// Pops only when more than one modal page is stacked and the bottom one is not
				// InitializationPage; otherwise the app exits.
				if(Navigation.ModalStack.Count > 1 && !(Navigation.ModalStack[0] is InitializationPage))
				{
					await Navigation.PopModalAsync(false);
				}
				else
				{
					DependencyService.Get<IExitable>().Exit();
				}
			}

			NavigationHelpers.Enable();
		}
		#endregion
	}
}
