using System;
using Xamarin.Forms;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using GARDEVIK.Views.Interfaces;
using GARDEVIK.Views.Controls;
using Xamarin.Forms.Internals;

namespace GARDEVIK.Views.Phone
{
    public partial class MapDayPage : IMapDayPage
    {
        private MapDayViewModel _model;

        /// <summary>
        /// Runs on every appearance, so CmdBack is rebuilt and the model reloaded each time the
        /// page is shown.
        /// </summary>
        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();
            var languageCode = ((App)Application.Current).LanguageCode;
            _model.CmdBack = new Command(async () =>
            {
                // Back runs only while IsEnabled reports true, and Disable is called before the
                // await, so further taps during Back skip it.
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });
            // Copied before Load so the model loads with this page's current day number.
            _model.DayNumber = DayNumber;
            await _model.Load(languageCode);
            // Comes only after the awaited Load, so the items are added from freshly loaded data.
            _model.AddItems(Items, Navigation);
            NavigationHelpers.EnableDelay();
        }

        public int DayNumber
        {
            get { return dayNumber; }
            set
            {
                // An unchanged value returns early without raising a property change.
                if (Equals(dayNumber, value))
                    return;
                dayNumber = value;
                OnPropertyChanged(nameof(DayNumber));
            }
        }

        private int dayNumber;

        public MapDayPage()
        {
            InitializeComponent();
            _model = new MapDayViewModel {Page = this};
            BindingContext = _model;
        }
    }
}
