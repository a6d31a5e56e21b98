/*
 * Represents a timestamped, typed map fix and gives the quad tree a tiny square around its point,
 * using longitude as x and latitude as y.
 */
using System;
using System.Windows;

using QuadTreeLib;
using Microsoft.Maps.MapControl;
using System.Drawing;

namespace iPhoneTracker4Win.Models
{
    public class TimeLocation : IHasRect {

        public TimeLocationType Type;
        public DateTime Timestamp;
        public Location Location;
        static double DELTA = 0.00000001;
        RectangleF _rectangle;

        public TimeLocation(DateTime timestamp, Location location, TimeLocationType type) {
            Timestamp = timestamp;
            Location = location;
            Type = type;
            // The square is centred on the point with side 2 * DELTA; for example, longitude 10
            // gives an x range from 10 - DELTA to 10 + DELTA.
            _rectangle = new RectangleF(location.Longitude - DELTA, location.Latitude - DELTA, DELTA * 2, DELTA * 2);
        }

        public RectangleF Rectangle{
            get { return _rectangle; }
        }
    }
}
