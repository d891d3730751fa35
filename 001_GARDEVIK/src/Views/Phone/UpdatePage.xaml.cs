using System;
using SQLite;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Phone
{
    /// <summary>
    /// Phone twin of the tablet UpdatePage: downloads the tour for AccessCode when it appears,
    /// then opens the home page, or goes back (or exits) on failure.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePage : ContentPage, Interfaces.IUpdatePage
    {
        #region Variables

        private UpdateViewModel _model;

        private string _accessCode;
        public string AccessCode
        {
            get { return _accessCode; }
            set
            {
                if (string.Equals(_accessCode, value, StringComparison.Ordinal)) return;
                _accessCode = value;
                OnPropertyChanged(nameof(AccessCode));
            }
        }

        private bool _isScanned;
        public bool IsScanned
        {
            get { return _isScanned; }
            set
            {
                if (Equals(_isScanned, value)) return;
                _isScanned = value;
                OnPropertyChanged(nameof(IsScanned));
            }
        }

        #endregion

        #region Constructors

        public UpdatePage()
        {
            InitializeComponent();

            _model = new UpdateViewModel { Page = this };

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
            // Returning true swallows the back press and leaves the choice to the close dialog.
            return true;
        }

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            // AccessCode and IsScanned must be set before the page appears, since the download
            // starts here.
            if (await _model.DownloadTourData(AccessCode, IsScanned))
            {
                var connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);

                // A stored tour opens the dashboard; none opens the anonymous page.
                if (await connection.Table<Tour>().CountAsync() > 0)
                {
                    await Navigation.PushModalAsync(new DashboardPage(), false);
                }
                else
                {
                    await Navigation.PushModalAsync(new AnonymousPage(), false);
                }
            }
            else if (Navigation.ModalStack.Count > 1 && !(Navigation.ModalStack[0] is InitializationPage))
            {
                // Another modal page lies below and it is not the start page, so go back to it.
                await Navigation.PopModalAsync(false);
            }
            else
            {
                DependencyService.Get<IExitable>().Exit();
            }

            // Runs on every path, after navigation finishes.
            NavigationHelpers.Enable();
        }

        #endregion
    }
}
