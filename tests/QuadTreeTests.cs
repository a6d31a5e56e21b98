/*
 * Checks QuadTree against a grid of 595 cell points, 10 degrees apart, with 35 longitudes from
 * -170 to 170 and 17 latitudes from -80 to 80. One test compares a query with a plain filter over
 * the same points. The other checks that Count, and a ForEach over every node's contents, both see
 * all of the points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using iPhoneTracker4Win.Models;
using Microsoft.Maps.MapControl;
using QuadTreeLib;
using Xunit;

public class QuadTreeTests
{
    // A point every 10 degrees over the globe; those at 0 and 90 degrees straddle quarter lines.
    private static readonly TimeLocation[] Points = (
        from longitude in Enumerable.Range(-17, 35)
        from latitude in Enumerable.Range(-8, 17)
        select new TimeLocation(DateTime.Now, new Location(latitude * 10, longitude * 10), TimeLocationType.CellLocation)).ToArray();

    private static QuadTree<TimeLocation> Tree()
    {
        var tree = new QuadTree<TimeLocation>(new RectangleF(-180d, -90d, 360d, 180d));
        foreach (var point in Points)
            tree.Insert(point);
        return tree;
    }

    [Fact]
    public void QueryReturnsExactlyThePointsInside()
    {
        // Cuts through all four quarters of the root and several levels below them.
        var area = new RectangleF(-5, -55, 100, 70);
        // The edges -5, 95, -55 and 15 are not multiples of 10, so no point lies on them, and
        // strict bounds give the same set as inclusive ones.
        var expected = Points.Where(p => p.Location.Longitude > -5 && p.Location.Longitude < 95 &&
            p.Location.Latitude > -55 && p.Location.Latitude < 15);
        Assert.Equal(expected.ToHashSet(), Tree().Query(area).ToHashSet());
    }

    [Fact]
    public void CountAndForEachSeeEveryPoint()
    {
        var tree = Tree();
        var seen = new List<TimeLocation>();
        tree.ForEach(node => seen.AddRange(node.Contents));
        Assert.Equal(Points.Length, tree.Count);
        Assert.Equal(Points.Length, seen.Count);
        // The set comparison adds that the seen points are the same ones, not only the same number
        // of them.
        Assert.Equal(Points.ToHashSet(), seen.ToHashSet());
    }
}
