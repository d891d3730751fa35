/*
 * Code-behind for a phone page that draws one trail on a map. Each time the page appears it hides
 * the status bar, wires the view model's back command, loads the trail for the current language
 * and TrailId, and centers a 1 km region on the trail. It then refills the map's custom pins and
 * trail points from the view model and adds a user-position pin when a position is known. The map
 * is added to the grid and its icon-click handler attached on appearing, and both are undone on
 * disappearing. Tapping an icon looks up that point in the local SQLite database and shows its
 * translated name in a dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using SQLite;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.ViewModels;
using GARDEVIK.Views.Controls;
using GARDEVIK.Views.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;


namespace GARDEVIK.Views.Phone
{
    public partial class MapTrailPage : ContentPage, IMapTrailPage
    {
       
        private MapTrailViewModel _model;

        /// <summary>
        /// One map instance lives as long as the page and is re-added to GrdMap on every
        /// appearance, so its collections keep old content unless cleared.
        /// </summary>
        private CustomizableMap _map = new CustomizableMap();

        /// <summary>
        /// Must be set before the page appears, because OnAppearing copies it into the view model
        /// before loading.
        /// </summary>
        public int TrailId
        {
            get { return _trailId; }
            set
            {
                if (Equals(_trailId, value)) return;
                _trailId = value;
                OnPropertyChanged("TrailId");
            }
        }

        public ObservableCollection<CustomPin> Pins
        {
            get { return _pins; }
            set
            {
                if (_pins == value) return;
                _pins = value;
                OnPropertyChanged("Pins");
            }
        }


        public MapTrailPage()
        {
            InitializeComponent();

            _model = new MapTrailViewModel { Page = this };

            BindingContext = _model;
        }

        protected override async void  OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();


            var languageCode = (Xamarin.Forms.Application.Current as App).LanguageCode;


           _model.CmdBack = new Command(async () =>
             {
               
                   // The NavigationHelpers gate stops repeated taps from starting a second back
                   // navigation; it is re-enabled through EnableDelay at the end of OnAppearing.
                   if (!NavigationHelpers.IsEnabled()) return;
                   NavigationHelpers.Disable();

                   GrdMap.Children.Clear();
                  
                   await _model.Back();

             });

            // Has to come before Load, which reads the trail id to fetch pins, points and the
            // center coordinates used below.
            _model.TrailId = TrailId;
            await _model.Load(languageCode);

            var mapSpan = MapSpan.FromCenterAndRadius(new Xamarin.Forms.Maps.Position(_model.CenterLatitude, _model.CenterLongitude), Xamarin.Forms.Maps.Distance.FromKilometers(1));

            _map.MoveToRegion(mapSpan);

            _map.MapIconClicked += Map_MapIconClicked;

            Device.BeginInvokeOnMainThread(() =>
            {

                GrdMap.Children.Add(_map);

            });



            // Cleared first because the map persists between appearances; without this, pins and
            // trail points would be duplicated each time the page shows.
            _map.CustomPins.Clear();

            foreach (var pin in _model.Pins)

                _map.CustomPins.Add(pin);

            _map.TrailPoints.Clear();

            foreach (var point in _model.TrailPoints)

                _map.TrailPoints.Add(point);




            //position
            var pos = await DependencyService.Get<ILocalizable>().GetUserPosition();

            if (pos.HasValue)
                _map.CustomPins.Add(new CustomPin() { Pin = new Xamarin.Forms.Maps.Pin() { Type = PinType.Place, Position = pos.Value, Label = "" }, Url = "MarkerUser.png" });


            // On iOS the custom pins are also copied into the standard Pins collection, cleared
            // first, including the user-position pin added just above; other platforms draw only
            // from CustomPins.
            if (Device.OS == TargetPlatform.iOS)
            {

                _map.Pins.Clear();
                foreach (var pin in _map.CustomPins)
                    _map.Pins.Add(pin.Pin);
           

            }
            NavigationHelpers.EnableDelay();


        }

        /// <summary>
        /// pointId comes from the tapped map icon, and a fresh connection is opened for every tap.
        /// </summary>
        async void Map_MapIconClicked(object sender, int pointId)
        {
            var languageCode = (Xamarin.Forms.Application.Current as App).LanguageCode;

            SQLiteAsyncConnection connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);

            // FirstOrDefaultAsync returns null when no point has this id; such a pin has no name.
            var point = await connection.Table<BasicTrailPoint>().Where(p => p.Id == pointId).FirstOrDefaultAsync();

            string pointName = point == null ? null : await LanguageHelpers.GetTranslationAsync(connection, point.NameTranslationId, languageCode);

            // Covers both a missing point and a missing or empty translation, which all show the
            // same fallback text.
            if (string.IsNullOrEmpty(pointName))
                pointName = TranslationsHelper.GetString("MapClickedLocationNoData");

            await DialogHelpers.ShowWithOK(TranslationsHelper.GetString("MapClickedLocation"), pointName, this);
        }

     



        protected override void OnDisappearing()
        {
            base.OnDisappearing();
       

            Device.BeginInvokeOnMainThread(() =>
            {

                GrdMap.Children.Clear();

            });

            // OnAppearing attaches this handler every time, so it is detached here to keep one
            // dialog per tap after the page has shown several times.
            if (_map != null)
                _map.MapIconClicked -= Map_MapIconClicked;


        }

        private ObservableCollection<CustomPin> _pins = new ObservableCollection<CustomPin>();
        private int _trailId;
    }
}
