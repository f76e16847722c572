/*
 * Geometry helpers on XNA rectangles: an overlap depth for pushing one box out of another, edge
 * and center anchor points, and recentering and scaling about the center. Rectangle is a struct
 * passed by value, so each method returns a new value and leaves the caller's rectangle unchanged.
 * Integer halving truncates, so for odd sizes the computed center lands half a pixel up and left
 * of the true one.
 */
using Microsoft.Xna.Framework;
using System;

namespace Ninja_Desktop.Helpers
{
    public static class RectangleExtensions
    {
        /// <summary>
        /// Collision depth.
        /// </summary>
        /// <remarks>
        /// http://gamedev.stackexchange.com/a/18549
        /// </remarks>
        public static Vector2 GetIntersectionDepth(this Rectangle rectA, Rectangle rectB)
        {
            // Calculate half sizes.
            float halfWidthA = rectA.Width / 2.0f;
            // Float division keeps the half pixel of odd sizes here, unlike the integer anchor
            // helpers below.
            float halfHeightA = rectA.Height / 2.0f;
            float halfWidthB = rectB.Width / 2.0f;
            float halfHeightB = rectB.Height / 2.0f;

            // Calculate centers.
            Vector2 centerA = new Vector2(rectA.Left + halfWidthA, rectA.Top + halfHeightA);
            Vector2 centerB = new Vector2(rectB.Left + halfWidthB, rectB.Top + halfHeightB);

            // Calculate current and minimum-non-intersecting distances between centers.
            float distanceX = centerA.X - centerB.X;
            float distanceY = centerA.Y - centerB.Y;
            float minDistanceX = halfWidthA + halfWidthB;
            // At this center distance the edges only touch, and the >= test below treats touching
            // as no overlap.
            float minDistanceY = halfHeightA + halfHeightB;

            // If we are not intersecting at all, return (0, 0).
            if (Math.Abs(distanceX) >= minDistanceX || Math.Abs(distanceY) >= minDistanceY)
                return Vector2.Zero;

            // Calculate and return intersection depths.
            float depthX = distanceX > 0 ? minDistanceX - distanceX : -minDistanceX - distanceX;
            float depthY = distanceY > 0 ? minDistanceY - distanceY : -minDistanceY - distanceY;
            return new Vector2(depthX, depthY);
        }
        /// <summary>
        /// Bottom is Y+Height, the row just below the rectangle; Width/2 truncates, so width 5 at
        /// X=0 gives X=2.
        /// </summary>
        public static Point GetBottomCenter(this Rectangle rect)
        {
            return new Point(rect.X + rect.Width/2, rect.Bottom);
        }
        public static Point GetTopCenter(this Rectangle rect)
        {
            return new Point(rect.X + rect.Width/2, rect.Top);
        }
        public static Point GetLeftCenter(this Rectangle rect)
        {
            return new Point(rect.Left, rect.Y + rect.Height/2);
        }
        public static Point GetRightCenter(this Rectangle rect)
        {
            return new Point(rect.Right, rect.Y + rect.Height/2);
        }
        public static Point GetCenter(this Rectangle rect)
        {
            return new Point(rect.X + rect.Width/2, rect.Y + rect.Height/2);
        }
        /// <summary>
        /// Centers the rectangle on the position, keeping its size: width 10, height 20 at (50,50)
        /// gives (45,40). The int cast truncates toward zero, so negative fractional positions
        /// round up.
        /// </summary>
        public static Rectangle MoveTo(this Rectangle rect, Vector2 _position)
        {
            return new Rectangle( (int)(_position.X - rect.Width/2),
                                  (int)(_position.Y - rect.Height/2),
                                  rect.Width, rect.Height );
        }
        /// <summary>
        /// Scales about the integer center: (0,0,10,10) by (2,2) has center (5,5), so X=-5*2+5=-5
        /// and width 20, giving (-5,-5,20,20).
        /// </summary>
        public static Rectangle Scale(this Rectangle rect, Vector2 _scale)
        {
            Vector2 rectCenter = rect.Center.ToVector2();
            return new Rectangle((int)(-(rect.Width/2)*_scale.X + rectCenter.X),
                                 (int)(-(rect.Height/2)*_scale.Y + rectCenter.Y),
                                 (int)(rect.Width*_scale.X),
                                 (int)(rect.Height*_scale.Y));
        }
    }
}
