// Stand-in for the Bing Maps Silverlight map control: no map is drawn; the map keeps its pins
// and its view, and raises ViewChangeEnd when a host sets the view.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Maps.MapControl {
    public class Map : UIElement {
        public List<UIElement> Children { get; } = new List<UIElement>();
        public LocationRect TargetBoundingRectangle { get; private set; } = new LocationRect(90, -180, -90, 180);
        public event EventHandler<MapEventArgs> ViewChangeEnd;

        /// <summary>
        /// This stub sets the view and raises ViewChangeEnd at once, before SetView returns, unlike
        /// the Bing Maps control, which raises it only after its view change has finished.
        /// </summary>
        public void SetView(LocationRect rect) {
            TargetBoundingRectangle = rect;
            ViewChangeEnd?.Invoke(this, new MapEventArgs());
        }
    }

    public class MapEventArgs : EventArgs { }

    public class Pushpin : UIElement {
        public Location Location { get; set; }
        public Brush Background { get; set; }
    }

    public class Location {
        public Location(double latitude, double longitude) {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class LocationRect {
        public LocationRect(double north, double west, double south, double east) {
            West = west;
            South = south;
            Width = east - west;
            Height = north - south;
        }

        public double West { get; }
        public double South { get; }
        public double Width { get; }
        public double Height { get; }
    }
}

namespace Microsoft.Maps.MapControl.Core { }
