/*
 * Shows a day's map on tablets by binding to a view model that it creates and points back at this
 * page. Each time the page appears, it hides the status bar and gives the view model a guarded
 * back command. It then passes the day number across, loads data for the app's language and adds
 * items to Items with this page's Navigation.
 */
using System;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using GARDEVIK.Views.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Tablet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapDayPage : ContentPage, IMapDayPage
    {
        private MapDayViewModel _model;

        private int _dayNumber;

        public int DayNumber
        {
            get { return _dayNumber; }
            set
            {
                // Skips the change notification when the day number is unchanged.
                if (Equals(_dayNumber, value)) return;
                _dayNumber = value;
                OnPropertyChanged("DayNumber");
            }
        }

        public MapDayPage()
        {
            InitializeComponent();

            _model = new MapDayViewModel() {Page = this};

            BindingContext = _model;
        }

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();
            var lang = (Application.Current as App).LanguageCode;

            _model.CmdBack = new Command(async () =>
            {
                // Disabling before awaiting Back stops a second tap from starting another Back
                // while the first is still running.
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });

            _model.DayNumber = DayNumber;
            await _model.Load(lang);
            _model.AddItems(Items, Navigation);
            // Runs only after loading and adding items finish.
            NavigationHelpers.EnableDelay();
        }
    }
}
