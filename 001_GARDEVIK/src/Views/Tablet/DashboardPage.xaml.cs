/*
 * Tablet dashboard page that makes a DashboardViewModel its binding context and passes it every
 * size change. On appearing, it waits for a real layout size, then builds tiles, downloads
 * messages and updates the count. While the page is visible, it sets a refresh callback on the
 * shared Timer singleton and clears it on disappearing.
 */
using System;
using System.Threading.Tasks;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.Models;
using GARDEVIK.ViewModels;
using GARDEVIK.Views.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Tablet
{
    public partial class DashboardPage : ContentPage, IDashboardPage
    {
        private DashboardViewModel _model;

        public DashboardPage()
        {
            InitializeComponent();
            _model = new DashboardViewModel();
            BindingContext = _model;
            SizeChanged += (s, e) =>
                {
                    _model.OnSizeChangedTablet(Height, Width, RootGrid);
                };
        }

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await DialogHelpers.ShowCloseApplication(this);
            });
            // Returning true cancels the default back navigation, so the close-application dialog
            // is shown instead.
            return true;
        }

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            // Width and Height are below 1 until the first layout pass, so this polls every 50 ms
            // and pushes sizes before tiles are prepared.
            while (Width < 1 || Height < 1)
            {
                await Task.Delay(50);
                _model.OnSizeChangedTablet(Height, Width, RootGrid);
            }

            _model.PrepareTiles(RootGrid, this);
            NavigationHelpers.Enable();
            await _model.DownloadMessages();
            _model.UpdateMessagesCount();

            Timer.Instance.Action = RefreshNotificationsAndMessages;
        }

        protected override void OnDisappearing()
        {
            // Clearing the action stops timer-driven refreshes while the page is hidden.
            Timer.Instance.Action = null;
        }

        private async void RefreshNotificationsAndMessages()
        {
            await _model.DownloadMessages();
            // UI スレッドで更新する。
            Device.BeginInvokeOnMainThread(() =>
            {
                _model.UpdateMessagesCount();
            });
        }
    }
}
