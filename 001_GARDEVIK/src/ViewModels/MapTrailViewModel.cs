/*
 * Loads one trail from the local SQLite database and exposes its translated name, map centre, pins
 * and route line for binding. Load must run after TrailId is set, since its queries use it to find
 * the trail. It looks up the trail, translates its name, and turns the trail's non-line points
 * into labelled pins. It centres the map on the first pin, then builds the route from all of the
 * trail's points. UserLatitude and UserLongitude are only stored and notified here.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms.Maps;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using SQLite;
using System.Linq.Expressions;

namespace GARDEVIK.ViewModels
{
    public class MapTrailViewModel : AbstractViewModel
    {
        private int trailId;
        public int TrailId
        {
            get { return trailId; }
            set
            {
                if (Equals(trailId, value))
                {
                    return;
                }
                trailId = value;
                OnPropertyChanged("TrailId");
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                if (string.Equals(name, value))
                {
                    return;
                }
                name = value;
                // HeaderTitle is derived from Name and has no setter, so its notification is
                // raised here for bindings to re-read it alongside Name.
                OnPropertyChanged("HeaderTitle");
                OnPropertyChanged("Name");

            }
        }

        private float userLatitude;
        public float UserLatitude
        {
            get { return userLatitude; }
            set
            {
                // Equals boxes both floats and compares them by value, so the same coordinate
                // assigned again raises nothing.
                if (Equals(userLatitude, value))
                {
                    return;
                }
                userLatitude = value;
                OnPropertyChanged("UserLatitude");
            }
        }

        private float userLongitude;
        public float UserLongitude
        {
            get { return userLongitude; }
            set
            {
                if (Equals(userLongitude, value))
                {
                    return;
                }
                userLongitude = value;
                OnPropertyChanged("UserLongitude");
            }
        }

        private float centerLatitude;
        public float CenterLatitude
        {
            get { return centerLatitude; }
            set
            {
                if (Equals(centerLatitude, value))
                {
                    return;
                }
                centerLatitude = value;
                OnPropertyChanged("CenterLatitude");
            }
        }

        private float centerLongitude;
        public float CenterLongitude
        {
            get { return centerLongitude; }
            set
            {
                if (Equals(centerLongitude, value))
                {
                    return;
                }
                centerLongitude = value;
                OnPropertyChanged("CenterLongitude");
            }
        }

        private List<CustomPin> pins;
        public List<CustomPin> Pins
        {
            get { return pins; }
            set
            {
                // Reference comparison: adding items to the existing list never reaches this
                // setter, which is why Load raises Pins itself after filling.
                if (pins == value)
                {
                    return;
                }
                pins = value;
                OnPropertyChanged("Pins");
            }
        }

        private List<Position> trailPoints;
        public List<Position> TrailPoints
        {
            get { return trailPoints; }
            set
            {
                if (trailPoints == value)
                {
                    return;
                }
                trailPoints = value;
                OnPropertyChanged("TrailPoints");
            }
        }

        public string HeaderTitle
        {
            get { return "« " + Name; }
        }

        public async Task Load(string languageCode)
        {
            // A new async connection is opened on each Load call, using the configured database
            // name.
            var connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME);

            // FirstOrDefaultAsync yields null when no trail has this id, and the next line reads
            // trailDB's fields directly, so TrailId must name an existing trail.
            var trailDB = await connection.Table<BasicTrail>().Where(i => i.Id == this.TrailId).FirstOrDefaultAsync();
            Name = await LanguageHelpers.GetTranslationAsync(connection, trailDB.NameTranslationId, languageCode);

            // Only points with IsLinePoint false become pins; points flagged as line points are
            // used only by the route below.
            var points = await connection.Table<BasicTrailPoint>().Where(p => p.TrailId == trailDB.Id && p.IsLinePoint == false).ToListAsync();

            // With no pin points the centre keeps its previous values, for example 0 and 0 on a
            // fresh view model.
            if (points.Count > 0)
            {
                CenterLatitude = points[0].Latitude;
                CenterLongitude = points[0].Longitude;
            }
            
            // A new list is assigned before filling it, so Pins is raised again once every pin
            // has been added.
            Pins = new List<CustomPin>();

            // Each label's translation is awaited in turn, so pins are added in the order the
            // query returned the points.
            foreach (var point in points)
            {

                //================Pins==============
                var mapPin = new CustomPin
                {
                    Pin = new Pin
                    {

                        Label = await LanguageHelpers.GetTranslationAsync(connection, point.NameTranslationId, languageCode),
                        Position = new Position(point.Latitude, point.Longitude),
                        Type = PinType.Place
                    }
                };


                // The pin Id is the point's numeric id as text, so point 42 becomes "42"; Url is
                // set to the fixed text "auto".
                mapPin.Id = point.Id.ToString();
                mapPin.Url = "auto";
                Pins.Add(mapPin);
            }
            OnPropertyChanged("Pins");

            // This query has no IsLinePoint filter, so the route passes through both pin points
            // and line points, in whatever order the query returns them.
            var routepointsDB = await connection.Table<BasicTrailPoint>().Where(p => p.TrailId == trailDB.Id).ToListAsync();

            // Same pattern as Pins: the notification is raised again after the points are added.
            TrailPoints = new List<Position>();

            foreach (var routepointDB in routepointsDB)
            {
                TrailPoints.Add(new Position(routepointDB.Latitude, routepointDB.Longitude));
            }
            OnPropertyChanged("TrailPoints");
        }

    }
}
