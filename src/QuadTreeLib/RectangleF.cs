namespace System.Drawing
{
    /// <summary>
    /// Silverlight has no System.Drawing: a rectangle kept in doubles, so that a point's tiny
    /// square keeps its size at any longitude. X and Y are its lowest corner.
    /// </summary>
    public struct RectangleF
    {
        public RectangleF(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }

        public bool Contains(RectangleF rect)
        {
            return X <= rect.X && rect.X + rect.Width <= X + Width &&
                Y <= rect.Y && rect.Y + rect.Height <= Y + Height;
        }

        public bool IntersectsWith(RectangleF rect)
        {
            return rect.X < X + Width && X < rect.X + rect.Width &&
                rect.Y < Y + Height && Y < rect.Y + rect.Height;
        }
    }
}
