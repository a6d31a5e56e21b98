// Does the Silverlight plug-in's part: starts the application, then passes typed commands to
// its page and prints what the map shows.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Maps.MapControl;
using iPhoneTracker4Win;

// Startup is raised before RootVisual is read, the same order the tests use, and the page's
// controls are then found by type among the root grid's children.
var app = new App();
app.RaiseStartup();
var root = (Grid)((UserControl)app.RootVisual).Content;
var open = root.Children.OfType<Button>().First();
var map = root.Children.OfType<Map>().First();

string line;
while ((line = Console.ReadLine()) != null) {
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Every word after the first is parsed, and a word that fails becomes NaN; "view 60 0 0 60"
    // gives bounds 60, 0, 0, 60, while "view 60 0 0 x" falls through to the usage message.
    double[] bounds = words.Skip(1).Select(w => double.TryParse(w, out double v) ? v : double.NaN).ToArray();
    if (words.Length == 1 && words[0] == "open") {
        // The file dialog reads its path from the next line of standard input, so the path comes
        // from the same stream as the commands.
        open.OnClick();
    } else if (words.Length == 5 && words[0] == "view" && !bounds.Any(double.IsNaN)) {
        map.SetView(new LocationRect(bounds[0], bounds[1], bounds[2], bounds[3]));
    } else {
        Console.WriteLine("commands: open (then the file's path on the next line), view NORTH WEST SOUTH EAST");
        // Skips the pin report, so a bad command prints only the usage.
        continue;
    }
    var pins = map.Children.OfType<Pushpin>().ToList();
    var visible = pins.Where(p => p.Visibility == Visibility.Visible).ToList();
    Console.WriteLine($"{pins.Count} pins, {visible.Count} visible");
    foreach (var pin in visible) {
        // Any colour other than red is printed as blue.
        string colour = ((SolidColorBrush)pin.Background).Color == Colors.Red ? "red" : "blue";
        Console.WriteLine($"  {pin.Location.Latitude} {pin.Location.Longitude} {colour}");
    }
}
// Exit is raised only once standard input ends.
app.RaiseExit();
