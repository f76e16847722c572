/*
 * Converts between vectors and angles offset by π, the two methods undoing each other.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ninja_Desktop.Helpers
{
    public static class Vec2andAngleExtensions
    {
        public static double GetAngle(this Vector2 _vec)
        {
            // For (1,0), Atan2 gives 0, so the angle is π; GetVector2(π) negates (-1,0) back to
            // (1,0).
            return Math.Atan2(_vec.Y, _vec.X) + Math.PI;
        }
        public static Vector2 GetVector2(this double _angle)
        {
            return new Vector2(-(float)Math.Cos(_angle), -(float)Math.Sin(_angle));
        }
    }
}
