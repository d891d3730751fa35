using System;
using GARDEVIK.ViewModels;
using GARDEVIK.Models;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using System.Threading.Tasks;
using GARDEVIK.Views.Interfaces;

namespace GARDEVIK.Views.Tablet
{
	public partial class AnonymousPage : ContentPage, IAnonymousPage
	{
        private AnonymousViewModel _model;

		public AnonymousPage ()
		{
			InitializeComponent ();

            _model = new AnonymousViewModel ();
            BindingContext = _model;

            // Each size change passes the current Height, Width and RootGrid to the view model's
            // tablet layout handler.
            SizeChanged += (s, e) => 
            {
                _model.OnSizeChangedTablet (Height, Width, RootGrid);
            };
        }

        protected override bool OnBackButtonPressed ()
        {
            Device.BeginInvokeOnMainThread (async () =>
            {
                await DialogHelpers.ShowCloseApplication (this);
            });

            // Returning true consumes the back press, so the page is not popped and the
            // close-application dialog handles it.
            return true;
        }

        protected override async void OnAppearing ()
        {
            await DependencyService.Get<IStatusBarSupportable> ().HideAsync ();

            // Before layout Width and Height are -1, so this polls every 50 ms and resends the
            // size until both reach 1.
            while (Width < 1 || Height < 1) {
                await Task.Delay (50);
                _model.OnSizeChangedTablet (Height, Width, RootGrid);
            }
            // Tiles are built only after a real size is known; navigation is enabled and messages
            // download after that.
            _model.PrepareTiles (RootGrid, this);

            NavigationHelpers.Enable ();
            await _model.DownloadMessages ();
        }
	}
}
