using System;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using GARDEVIK.Views.Tablet.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Tablet
{
	public partial class NotesPage : ContentPage
	{
        private NotesViewModel _model;

		public NotesPage ()
		{
			InitializeComponent ();
            // The view model holds a reference back to this page.
            _model = new NotesViewModel {Page = this};
            BindingContext = _model;
		}

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            var lang = (Application.Current as App).LanguageCode;
            // The back command is rebuilt on each appearance. It disables navigation before
            // awaiting Back, so a second tap during that await is ignored.
            _model.CmdBack = new Command(async () =>
            {
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });
            // Loading is awaited so AddItems receives the loaded data for Items.
            await _model.Load(lang);
            _model.AddItems(Items, Navigation);
            // EnableDelay runs only after loading and item insertion finish.
            NavigationHelpers.EnableDelay();
        }
    }
}
