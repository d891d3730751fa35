/*
 * Shows one program day. The constructor binds a ProgramDayViewModel that holds a reference back
 * to this page. Each time the page appears, it hides the status bar and wires the back command. It
 * then copies DayNumber to the view model, loads it for the app's language code and adds its items
 * to Items.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARDEVIK.ViewModels;

using Device = Xamarin.Forms.Device;
using GARDEVIK.Models.Extensions;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.Models;
using GARDEVIK.Views.Phone.Controls;

namespace GARDEVIK.Views.Phone
{
    public partial class ProgramDayPage : ContentPage, Interfaces.IProgramDayPage
    {
        private ProgramDayViewModel _model;

        #region Properties

        private int _dayNumber;

        public int DayNumber
        {
            get { return _dayNumber; }
            set
            {
                // Returns early on an equal value so no change notice is raised.
                if (object.Equals(_dayNumber, value))
                    return;
                _dayNumber = value;
                OnPropertyChanged("DayNumber");
            }
        }

        #endregion

        public ProgramDayPage()
        {
            InitializeComponent();

            _model = new ProgramDayViewModel() { Page = this };

            this.BindingContext = _model;
        }

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            var languageCode = (App.Current as App).LanguageCode;

            _model.CmdBack = new Command(async () =>
            {
                // Navigation is disabled before awaiting Back, so a second tap during the await is
                // ignored.
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();

                    await _model.Back();
                }
            });

            // DayNumber is copied on every appearance, before Load runs.
            _model.DayNumber = DayNumber;
            await _model.Load(languageCode);

            _model.AddItems(Items, Navigation);

            // Navigation is re-enabled only after loading and adding items finish.
            NavigationHelpers.EnableDelay();
        }
    }
}
