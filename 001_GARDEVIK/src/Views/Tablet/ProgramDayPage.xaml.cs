/*
 * Fills the page each time it appears. The caller sets DayNumber beforehand, and OnAppearing hides
 * the status bar, builds a guarded back command, passes the day to the view model, loads it in the
 * app's language and adds the resulting items to Items.
 */
using System;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using GARDEVIK.Views.Controls;
using GARDEVIK.Views.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Tablet
{
    public partial class ProgramDayPage : ContentPage, IProgramDayPage
    {
        private ProgramDayViewModel _model;

        private int _dayNumber;

        public int DayNumber
        {
            get => _dayNumber;
            set
            {
                // An unchanged value raises no property-change notification.
                if (Equals(_dayNumber, value)) return;

                _dayNumber = value;
                OnPropertyChanged();
            }
        }

        public ProgramDayPage()
        {
            InitializeComponent();
            _model = new ProgramDayViewModel() { Page = this };
            BindingContext = _model;
        }

        protected override async void OnAppearing()
        {
            await DependencyService
                .Get<IStatusBarSupportable>()
                .HideAsync();

            var languageCode = (Application.Current as App).LanguageCode;

            // The command is rebuilt on each appearance, and it disables navigation before
            // awaiting Back, so further taps do nothing until navigation is enabled again.
            _model.CmdBack = new Command(async () =>
            {
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });

            // The model receives the day before Load runs.
            _model.DayNumber = DayNumber;
            await _model.Load(languageCode);
            _model.AddItems(Items, Navigation);

            // Navigation becomes available again only after loading and adding items have
            // finished.
            NavigationHelpers.EnableDelay();
        }
    }
}
