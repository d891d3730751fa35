using GARDEVIK.ViewModels;
using GARDEVIK.Views.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using System.Threading.Tasks;

namespace GARDEVIK.Views.Phone
{
    public partial class DashboardPage : IDashboardPage
    {
        #region Properties & Variables

        /// <summary>
        /// One view model serves as the binding context and backs the size handler, the tile setup
        /// and the timed message refresh.
        /// </summary>
        DashboardViewModel _model;

        #endregion

        #region Creator

        public DashboardPage()
        {
            InitializeComponent();

            _model = new DashboardViewModel();
            BindingContext = _model;

            // Set on size changed event
            SizeChanged += delegate
            {
                _model.OnSizeChangedPhone(Height, Width, RootGrid);
            };
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returning true stops the default back navigation; the close-application dialog is queued
        /// onto the main thread so this override can return right away.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await DialogHelpers.ShowCloseApplication(this);
            });

            return true;
        }

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            // Polls every 50 ms until layout gives the page a positive size, passing each new size
            // on, so the tiles are prepared with real dimensions.
            while (Width < 1 || Height < 1)
            {
                await Task.Delay(50);
                _model.OnSizeChangedPhone(Height, Width, RootGrid);
            }
            _model.PrepareTiles(RootGrid, this);

            NavigationHelpers.Enable();

            // Load messages from server
            await _model.DownloadMessages();

            // Update messages badge and inner list
            _model.UpdateMessagesCount();

            // Prepare action to update messages
            Timer.Instance.Action = RefreshNotificationsAndMessages;
        }

        /// <summary>
        /// Clearing the timer action stops background message refreshes while the page is hidden;
        /// OnAppearing installs it again.
        /// </summary>
        protected override void OnDisappearing()
        {
            Timer.Instance.Action = null;
        }

        async void RefreshNotificationsAndMessages()
        {
            await _model.DownloadMessages();

            // The count update is queued onto the main thread, whichever thread the download
            // finishes on.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Update messages badge and inner list
                _model.UpdateMessagesCount();
            });
        }

        #endregion

    }
}
