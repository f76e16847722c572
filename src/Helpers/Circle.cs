using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja_Desktop.Helpers
{
    /// <summary>
    /// Circle used for overlap tests against axis-aligned rectangles.
    /// </summary>
    public struct Circle
    {
        public Vector2 Center;

        public float Radius;

        public Circle(Vector2 position, float radius)
        {
            Center = position;
            Radius = radius;
        }

        /// <summary>
        /// Clamping the center into the rectangle gives the rectangle point nearest the center.
        /// Comparing squared lengths avoids a square root.
        /// </summary>
        public bool Intersects(Rectangle rectangle)
        {
            // Find the closest point to the circle within the rectangle
            Vector2 closestPoint = new Vector2(MathHelper.Clamp(Center.X, rectangle.Left, rectangle.Right),
                MathHelper.Clamp(Center.Y, rectangle.Top, rectangle.Bottom));

            // Calculate the distance between the circle's center and this closest point
            Vector2 distanceToCircle = Center - closestPoint;

            // If the distance between the center of the circle and the closest point
            // is less than the circle's radius, there is an intersection; a center inside the
            // rectangle gives zero
            float distanceSquared = distanceToCircle.LengthSquared();

            return distanceSquared < Radius * Radius;
        }
    }
}
