/*
 * Drives the map page as a user would. Each test builds a new App, raises Startup and takes the
 * page's single Button and Map. It then feeds a database path through standard input to the button
 * and checks the visible pushpins. The databases are temporary SQLite files holding the two
 * location tables, filled by each test's own SQL.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using iPhoneTracker4Win;
using Microsoft.Maps.MapControl;
using SQLitePCL;
using Xunit;

public class MapPageTests {
    private readonly Button open;
    private readonly Map map;

    // Started as the plug-in starts it: a new App, Startup, then the page's own button and map.
    public MapPageTests() {
        var app = new App();
        app.RaiseStartup();
        var root = (Grid)((UserControl)app.RootVisual).Content;
        open = root.Children.OfType<Button>().Single();
        map = root.Children.OfType<Map>().Single();
    }

    /// <summary>
    /// Each call makes a new file with a random name in the temp folder, and the assert fails the
    /// test if the SQL does not run.
    /// </summary>
    private static string Database(string sql) {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        Batteries_V2.Init();
        raw.sqlite3_open(path, out sqlite3 db);
        Assert.Equal(raw.SQLITE_OK, raw.sqlite3_exec(db,
            "CREATE TABLE CellLocation(MCC, MNC, LAC, CI, Timestamp, Latitude, Longitude);" +
            "CREATE TABLE WifiLocation(MAC, Timestamp, Latitude, Longitude);" + sql));
        raw.sqlite3_close_v2(db);
        return path;
    }

    // 60 cell rows, the first at latitude 0, then 41 wifi rows: the 50th and 100th records
    // counted are cell row 50 and wifi row 40. A red pin's blue is 0, a blue one's 255.
    private static readonly string Locations = Database(
        "WITH RECURSIVE n(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM n WHERE i < 59) " +
        "INSERT INTO CellLocation SELECT 1, 2, 3, 4, 300000000 + i, i, i + 1 FROM n;" +
        "WITH RECURSIVE n(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM n WHERE i < 40) " +
        "INSERT INTO WifiLocation SELECT 'mac', 300000000 + i, -i - 1, -i - 2 FROM n;");

    private void Open(string path) {
        // Standard input is replaced before the click because the dialog reads the path from it,
        // and the newline ends that line.
        Console.SetIn(new StringReader(path + "\n"));
        open.OnClick();
    }

    /// <summary>
    /// Formats each visible pin as latitude, longitude and the blue channel of its colour.
    /// </summary>
    private string[] Visible() {
        return map.Children.OfType<Pushpin>().Where(p => p.Visibility == Visibility.Visible)
            .Select(p => $"{p.Location.Latitude} {p.Location.Longitude} {((SolidColorBrush)p.Background).Color.B}").ToArray();
    }

    [Fact]
    public void OpenPinsEveryFiftiethRecordAcrossBothTables() {
        Open(Locations);
        Assert.Equal(new[] { "50 51 0", "-41 -42 255" }, Visible());
    }

    [Fact]
    public void ViewShowsOnlyThePinsInside() {
        Open(Locations);
        // North 60, west 0, south 0, east 60 holds the pin at 50, 51 but not the one at -41, -42;
        // the whole globe then shows both again.
        map.SetView(new LocationRect(60, 0, 0, 60));
        Assert.Equal(new[] { "50 51 0" }, Visible());
        map.SetView(new LocationRect(90, -180, -90, 180));
        Assert.Equal(2, Visible().Length);
    }

    [Fact]
    public void ErrorIsReportedToThePageAndTheProgramGoesOn() {
        var error = new StringWriter();
        Console.SetError(error);
        // A row with a NULL latitude makes the open fail, and the test expects that exception's
        // message on standard error behind the script prefix; opening the good file afterwards
        // still gives its two pins.
        Open(Database("INSERT INTO CellLocation VALUES(1, 2, 3, 4, 300000000, NULL, 5);"));
        Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application " + new ArgumentNullException("s").Message, error.ToString());
        Open(Locations);
        Assert.Equal(2, Visible().Length);
    }
}
