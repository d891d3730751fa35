using System;
using System.Threading.Tasks;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using GARDEVIK.Views.Interfaces;
using Xamarin.Forms;

namespace GARDEVIK.Views.Phone
{
    public partial class AnonymousPage : ContentPage, IAnonymousPage
    {
        /// <summary>
        /// One view model is both the binding context and the target of every size change, so
        /// layout state lives in one place.
        /// </summary>
        AnonymousViewModel _model;

        public AnonymousPage()
        {
            InitializeComponent();
            _model = new AnonymousViewModel();
            BindingContext = _model;
            this.SizeChanged += (s, e) => {
                _model.OnSizeChangedPhone(Height, Width, RootGrid);

            };
        }

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await DialogHelpers.ShowCloseApplication(this);
            });

            // Returning true consumes the back press, so the page stays open while the close
            // dialog runs asynchronously.
            return true;
        }

        protected async override void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            // Polls every 10 ms until layout gives the page a size of at least 1 by 1, passing
            // each size to the view model.
            while (Width < 1 || Height < 1)
            {
                await Task.Delay(10);
                _model.OnSizeChangedPhone(Height, Width, RootGrid);
            }
            // Tiles are prepared only after the messages have been downloaded.
            await _model.DownloadMessages();
            _model.PrepareTiles(RootGrid, this);

            NavigationHelpers.EnableDelay();
        }
    }
}
