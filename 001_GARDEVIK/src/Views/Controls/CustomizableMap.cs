using System;
using System.Collections.ObjectModel;
using GARDEVIK.Models;
using Xamarin.Forms.Maps;

namespace GARDEVIK.Views.Controls
{
    /// <summary>
    /// Map that draws CustomPins with their icons and a route through TrailPoints; the platform
    /// renderer reports a tapped pin through SendMapIconClicked.
    /// </summary>
    public class CustomizableMap : Map
    {
        #region Properties

        /// <summary>
        /// Pins with a marker icon (Url) and the trail point id (Id).
        /// </summary>
        public ObservableCollection<CustomPin> CustomPins { get; } = new ObservableCollection<CustomPin>();

        /// <summary>
        /// Points of the route line, in drawing order.
        /// </summary>
        public ObservableCollection<Position> TrailPoints { get; } = new ObservableCollection<Position>();

        #endregion

        #region Events

        /// <summary>
        /// Raised with the trail point id of the tapped pin.
        /// </summary>
        public event EventHandler<int> MapIconClicked;

        #endregion

        #region Public Methods

        /// <summary>
        /// Called by the map renderer when the pin of point pointId is tapped.
        /// </summary>
        public void SendMapIconClicked(int pointId)
        {
            MapIconClicked?.Invoke(this, pointId);
        }

        #endregion
    }
}
