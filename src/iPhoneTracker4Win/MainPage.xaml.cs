/*
 * Reads location rows from an SQLite file the user picks, keeps every 50th fix with nonzero
 * coordinates, and shows only the pushpins inside the current map view. button1_Click runs one
 * query per table, and each row reaches AddTimeLocationRecord through a per-row callback. That
 * method stores each kept record in three places that must stay in step: the records list, the
 * quad tree, and the record-to-pushpin dictionary, with the pin also added to the map. When a map
 * view change ends, map_ViewChangeEnd queries the quad tree with the visible bounds and uses the
 * dictionary to turn the hits back into pins.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Maps.MapControl;
using Microsoft.Maps.MapControl.Core;
using System.Collections.Generic;
using System.Drawing;
using iPhoneTracker4Win.Models;

using Community.CsharpSqlite;
using QuadTreeLib;

namespace iPhoneTracker4Win {
    public partial class MainPage : UserControl {

        /// <summary>
        /// Every pushpin shares this one transform instance, which draws each pin at half size.
        /// </summary>
        private ScaleTransform transform = new ScaleTransform { ScaleX = 0.5, ScaleY = 0.5, CenterX = 17, CenterY = 35 };
        private SolidColorBrush blueBrush = new SolidColorBrush(Colors.Blue);
        private SolidColorBrush redBrush = new SolidColorBrush(Colors.Red);
        private List<TimeLocation> records = new List<TimeLocation>();
        /// <summary>
        /// The bounds span longitude -180 to 180 as x and latitude -90 to 90 as y, matching how
        /// TimeLocation builds its rectangles.
        /// </summary>
        private QuadTree<TimeLocation> spatial = new QuadTree<TimeLocation>(new RectangleF(-180d, -90d, 360d, 180d));
        /// <summary>
        /// TimeLocation does not override equality, so lookups match the exact instance the quad
        /// tree returns.
        /// </summary>
        private Dictionary<TimeLocation, Pushpin> pushpins = new Dictionary<TimeLocation, Pushpin>();
        /// <summary>
        /// Counts accepted fixes from both tables and is never reset, so loading a second file
        /// continues the every-50th sampling.
        /// </summary>
        private int counter = 0;


        public MainPage(){
            InitializeComponent();
            map.ViewChangeEnd += new EventHandler<MapEventArgs>(map_ViewChangeEnd);
        }

        private void map_ViewChangeEnd(object sender, MapEventArgs e){           
            LocationRect bound =  map.TargetBoundingRectangle;
            // West and South give the lower corner in the same x = longitude, y = latitude layout
            // used by the quad tree; RectangleF narrows these doubles to float.
            RectangleF area = new RectangleF(bound.West, bound.South, bound.Width, bound.Height);
            List<TimeLocation> items = spatial.Query(area);

            // Hides every map child first, so pins that have left the view stay hidden after the
            // loop below shows the hits.
            foreach (var child in map.Children){
                child.Visibility = System.Windows.Visibility.Collapsed;
            }

            foreach (var item in items){
                // Each item in the tree was added to this dictionary in the same step, so the
                // lookup finds it.
                var pushpin = pushpins[item];
                pushpin.Visibility = System.Windows.Visibility.Visible;
            }
        }


        private void map_TargetViewChanged(object sender, MapEventArgs e){
        }

        private void button1_Click(object sender, RoutedEventArgs e) {
            // Choose a file
            System.Windows.Controls.OpenFileDialog openFileDialog = new System.Windows.Controls.OpenFileDialog();
            // ShowDialog returns a nullable bool, so comparing with true treats a cancelled dialog
            // as false.
            if (openFileDialog.ShowDialog() == true) {

                Sqlite3.sqlite3 db = new Sqlite3.sqlite3();

                string file = openFileDialog.File.FullName;
                // Opens the file for reading and writing and creates it if it does not exist.
                int flags = Sqlite3.SQLITE_OPEN_READWRITE |
                Sqlite3.SQLITE_OPEN_CREATE |
                Sqlite3.SQLITE_OPEN_NOMUTEX;

                int rc = Sqlite3.sqlite3_open_v2(file, ref db, flags, null);

                string errMsg = "";

                // The WifiLocation query runs only if this one succeeds, so rc and errMsg describe
                // whichever query ran last.
                rc = Sqlite3.sqlite3_exec(db, "SELECT * FROM CellLocation", new Sqlite3.dxCallback(CellLocationCallback), null, ref errMsg);
                if (rc == Sqlite3.SQLITE_OK)
                    rc = Sqlite3.sqlite3_exec(db, "SELECT * FROM WifiLocation", new Sqlite3.dxCallback(WifiLocationCallback), null, ref errMsg);
                // The database is closed before a failure is thrown, so an error does not leave it
                // open.
                Sqlite3.sqlite3_close(db);
                if (rc != Sqlite3.SQLITE_OK)
                    throw new Exception(errMsg);
            }
        }

        /// <summary>
        /// Reads columns by position from SELECT *, so indexes 4 to 6 depend on the table layout;
        /// returning 0 tells SQLite to continue with the next row.
        /// </summary>
        int CellLocationCallback(object pCallbackArg, long argc, object azVals, object azCols) {
            
            TimeLocationType type = TimeLocationType.CellLocation;
           
            String[] vals = (string[])azVals;
            var timestamp = double.Parse(vals[4]);
            var latitude = double.Parse(vals[5]);
            var longitude = double.Parse(vals[6]);
            AddTimeLocationRecord(timestamp, latitude, longitude, type);
            return 0;
        }

        int WifiLocationCallback(object pCallbackArg, long argc, object azVals, object azCols) {

            TimeLocationType type = TimeLocationType.WifiLocation;
            
            String[] vals = (string[])azVals;

                                
            // In this table the same three values sit at columns 1 to 3.
            var timestamp = double.Parse(vals[1]);
            var latitude = double.Parse(vals[2]);
            var longitude = double.Parse(vals[3]);
            AddTimeLocationRecord(timestamp, latitude, longitude, type);
            return 0;
        }

        private void AddTimeLocationRecord(double timestamp, double latitude, double longitude, TimeLocationType type) {
            // Fixes with a zero coordinate are dropped before the counter advances, so they do not
            // count toward the sampling.
            if(latitude == 0 || longitude == 0)
                return;            

            // The counter is incremented before the test, so the 50th, 100th, 150th and later
            // accepted fixes are kept, and 49 of every 50 are dropped.
            if(++counter % 50 ==0){
                
                // The timestamp is seconds added to a fixed UTC epoch; for example, 3600 gives one
                // hour after it.
                TimeLocation timelocation = new TimeLocation(new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timestamp), new Location(latitude, longitude), type);
                spatial.Insert(timelocation);
                records.Add(timelocation);
                var pushpin = new Pushpin();
                pushpin.Location = timelocation.Location;
                pushpin.RenderTransform = transform;
                // Wifi fixes get blue pins, and every other type gets red.
                if (timelocation.Type == TimeLocationType.WifiLocation) {
                   pushpin.Background = blueBrush;
                } else {
                   pushpin.Background = redBrush;
                }
                pushpins[timelocation] = pushpin;
                map.Children.Add(pushpin);
            }  
        }
    }
}
