using Microsoft.Xna.Framework;

namespace Ninja_Desktop.Helpers
{
    public static class PointExtension
    {

        /// <summary>
        /// Add is an extension method, called as a.Add(b). Subtract and Multiply are plain static
        /// helpers, called as PointExtension.Subtract(a, b).
        /// </summary>
        public static Point Add(this Point p1, Point p2)
        {
            return new Point(p1.X + p2.X, p1.Y + p2.Y);
        }
        public static Point Subtract(Point p1, Point p2)
        {
            return new Point(p1.X - p2.X, p1.Y - p2.Y);
        }
        public static Point Multiply(Point p1, int mul)
        {
            return new Point(p1.X * mul, p1.Y * mul);
        }

    }
}
