using Microsoft.Xna.Framework;

namespace Ninja_Desktop.Helpers
{
    public static class PointExtension
    {

        /// <summary>
        /// Plain static helpers, not extension methods, so call them as PointExtension.Add(a, b).
        /// </summary>
        public static Point Add (Point p1, Point p2)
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
