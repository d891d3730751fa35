/*
 * Each time the page appears, it hides the status bar, loads the view model for the app's language
 * code, sets a back command and passes Items to the view model. The view model is created once, in
 * the constructor.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Maps;

using GARDEVIK.Models.Extensions;
using GARDEVIK.ViewModels;
using GARDEVIK.Models;
using GARDEVIK.Views.Phone.Controls;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;

namespace GARDEVIK.Views.Phone
{
    public partial class CatalogPage : ContentPage
    {
        CatalogViewModel _model;

        public CatalogPage()
        {
            InitializeComponent();
            _model = new CatalogViewModel{Page = this};
            BindingContext = _model;
        }



        protected async override void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            string lang = (Application.Current as App).LanguageCode;
            await _model.Load(lang);


            // Disabling the navigation gate before awaiting Back makes repeated taps run Back only
            // once until the gate is enabled again.
            _model.CmdBack = new Command(async () => {
                if (NavigationHelpers.IsEnabled()) {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });

            _model.AddItems(Items);

            NavigationHelpers.EnableDelay();
        }
    }
}
