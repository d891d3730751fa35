/*
 * Shows a trail on a map page. When the page appears, it loads the view model for TrailId and the
 * app language, then fills one reused CustomizableMap with the model's pins and trail points, plus
 * a user-position marker when one is available, and places it in the GrdMap grid. Tapping a map
 * icon looks up that point in the SQLite database and shows its translated name in a dialog. The
 * back command and OnDisappearing both remove the map from the grid, and the icon handler
 * subscribed on each appearing is unsubscribed on disappearing. TrailId must be set before the
 * page appears, because OnAppearing copies it into the model.
 */
using System;
using System.Collections.ObjectModel;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.Views.Controls;
using GARDEVIK.Views.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using SQLite;
using GARDEVIK.ViewModels;

namespace GARDEVIK.Views.Tablet
{
    public partial class MapTrailPage : ContentPage, IMapTrailPage
    {
        private int _trailId;

        private MapTrailViewModel _model;
        /// <summary>
        /// One map instance lives for the whole page and is re-added on every appearing, so its pin
        /// and point collections are cleared before each refill to avoid duplicates.
        /// </summary>
        private CustomizableMap _map = new CustomizableMap();

        private ObservableCollection<CustomPin> _pins = new ObservableCollection<CustomPin>();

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

            _model = new MapTrailViewModel();
            _model.Page = this;
            BindingContext = _model;
        }

        protected override async void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            var languageCode = (Application.Current as App).LanguageCode;
            // The command is rebuilt on each appearing. The NavigationHelpers check-and-disable
            // makes repeated taps run Back only once, and the map is taken out of the grid before
            // navigating away.
            _model.CmdBack = new Command(async () =>
            {
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    GrdMap.Children.Clear();

                    await _model.Back();
                }
            });
            _model.TrailId = TrailId;

            await _model.Load(languageCode);

            // Uses the center values set by Load, so it must run after the await above. The
            // visible region is a 1 km radius around that center.
            var mapCenter = MapSpan.FromCenterAndRadius(new Position(_model.CenterLatitude, _model.CenterLongitude), Distance.FromKilometers(1));

            _map.MoveToRegion(mapCenter);
            // Balanced by the unsubscribe in OnDisappearing; without it, each revisit would add
            // another handler and one tap would open several dialogs.
            _map.MapIconClicked += Map_MapIconClicked;

            Device.BeginInvokeOnMainThread(() =>
            {
                GrdMap.Children.Add(_map);
            });

            _map.CustomPins.Clear();
            foreach (var pin in this._model.Pins)
            {
                _map.CustomPins.Add(pin);
            }

            _map.TrailPoints.Clear();
            foreach (var point in _model.TrailPoints)
            {
                _map.TrailPoints.Add(point);
            }

            // A null result means no position is known, and then no user marker is added.
            var userPosition = await DependencyService.Get<ILocalizable>().GetUserPosition();
            if (userPosition != null)
            {
                _map.CustomPins.Add(new CustomPin
                {
                    Pin = new Pin
                    {
                        Type = PinType.Place,
                        Position = (Position)userPosition,
                        Label = ""
                    },
                    Url = "MarkerUser.png",
                });
            }

            // On iOS the custom pins are also copied into the standard Pins collection, cleared
            // first.
            if (Device.OS == TargetPlatform.iOS)
            {
                _map.Pins.Clear();
                foreach (var customPin in _map.CustomPins)
                {
                    _map.Pins.Add(customPin.Pin);
                }
            }

            // Navigation is re-enabled only after the map has been filled.
            NavigationHelpers.EnableDelay();
        }

        private async void Map_MapIconClicked(object sender, int pointId)
        {
            var languageCode = (Application.Current as App).LanguageCode;
            // A new connection is opened for each tap.
            var connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);

            // FirstOrDefaultAsync yields null when no point has this id; such a pin has no name.
            var point = await connection.Table<BasicTrailPoint>().Where(p => p.Id == pointId).FirstOrDefaultAsync();

            var pointName = point == null ? null : await LanguageHelpers.GetTranslationAsync(connection,
                point.NameTranslationId, languageCode);

            // Covers both a missing point and a missing or empty translation, which all fall back
            // to the same generic text.
            if (string.IsNullOrEmpty(pointName))
            {
                pointName = TranslationsHelper.GetString("MapClickedLocationNoData");
            }

            await DialogHelpers.ShowWithOK(TranslationsHelper.GetString("MapClickedLocation"), pointName, this);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            Device.BeginInvokeOnMainThread(() =>
            {
                // Detaching the map here lets the same instance be added to the grid again on the
                // next appearing.
                GrdMap.Children.Clear();
            });

            if (_map != null)
            {
                _map.MapIconClicked -= Map_MapIconClicked;
            }
        }
    }
}
