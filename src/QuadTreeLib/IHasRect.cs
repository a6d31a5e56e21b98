using System.Drawing;

namespace QuadTreeLib
{
    /// <summary>
    /// An item that a QuadTree places and finds by its rectangle.
    /// </summary>
    public interface IHasRect
    {
        RectangleF Rectangle { get; }
    }
}
