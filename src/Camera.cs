using Microsoft.Xna.Framework;

namespace Ninja_Desktop
{
    public static class Camera
    {
        /// <summary>
        /// Top-left corner of the view in virtual pixels. The clamp keeps each component between 0
        /// and the level size minus the screen size.
        /// </summary>
        private static Vector2 PositionToVec2; // virtual pixels camera pos
        private static Point PositionToPoint
        {
            // ToPoint truncates, so the bounds and the centre use whole pixels while the stored
            // position keeps its fraction.
            get { return PositionToVec2.ToPoint(); }
        }
        public static Vector2 Position
        {
            get { return PositionToVec2 + shakeOffset; }
        } // This is only used for rendering
        public static float ScrollXFrameValue { get; private set; }
        private static FaceDirection Direction;
        private static bool shaking;
        private static int shakeMagnitude;
        private static float shakeDuration;
        private static float shakeTimer;
        private static Vector2 shakeOffset;

        /// <summary>
        /// Centre of the visible area in virtual pixels, worked out from the truncated top-left.
        /// </summary>
        private static Vector2 Center
        {
            get
            {
                return new Vector2(
                    PositionToPoint.X + (RenderingManager.ScreenSizeVirtual.X / 2),
                    PositionToPoint.Y + (RenderingManager.ScreenSizeVirtual.Y / 2)
                    );
            }
        }

        /// <summary>
        /// The visible rectangle grown by 64 px on each side and by 128 px at top and bottom. For
        /// example, a 320x180 view becomes 448x436.
        /// </summary>
        public static Rectangle GetExpandedBounds()
        {
            return new Rectangle(
                PositionToPoint.X - 64,
                PositionToPoint.Y - 128,
                RenderingManager.ScreenSizeVirtual.X + 128,
                RenderingManager.ScreenSizeVirtual.Y + 256
                );
        }
        public static Rectangle GetStrictBounds()
        {
            return new Rectangle(
                PositionToPoint.X,
                PositionToPoint.Y,
                RenderingManager.ScreenSizeVirtual.X,
                RenderingManager.ScreenSizeVirtual.Y
                );
        }
        public static void Reset(Vector2 _pos)
        {
            // Offset the target to be centered
            PositionToVec2 = Vector2.Subtract(_pos, RenderingManager.ScreenCenter.ToVector2());

            // Clamp camera in level
            ClampCameraInLevel(0, 0);

            // ScrollCamera reads Players[0], so calling it before players exist would throw.
            if (GameManager.Players != null)      // only scroll once players exist
                ScrollCamera(5.0f); // bypass the waitDelay in scrollCamera()
        }
        /// <summary>
        /// Moves the camera at a fixed speed whenever the player is outside a dead zone. The
        /// horizontal dead zone is placed one sixth of the screen behind the player's facing side,
        /// which leaves more view ahead. Requires Players[0].
        /// </summary>
        public static void ScrollCamera(float _elapsed)
        {
            float factorH = 0.2f;		    // Percentage of play_surface width to set as scroll zone   (centered horizontally)
            float offsetH = RenderingManager.ScreenSizeVirtual.X / 6;	// Horizontal offset to begin moving towards the left and right zone    (default = 1/6 play_surface width)
            int peaceSpeedH = 120; // Peaceful horizontal scrolling speed
            float factorV = 0.2f;	            // Vertical scroll zone
            int peaceSpeedV = 140;	// Peaceful vertical scrolling

            // Camera direction according to the player
            if (Direction == FaceDirection.Left && GameManager.Players[0].Direction == FaceDirection.Right && GameManager.Players[0].GetVelocity().X > 0.25f)
                Direction = FaceDirection.Right;
            else if (Direction == FaceDirection.Right && GameManager.Players[0].Direction == FaceDirection.Left && GameManager.Players[0].GetVelocity().X < -0.25f)
                Direction = FaceDirection.Left;

            // Scroll zones
            float zoneLocalWidth = RenderingManager.ScreenSizeVirtual.X * factorH;
            // When facing right the zone is centred 1/6 of the width left of centre. For example,
            // with a 320-wide screen the zone is 64 px wide and centred 53 px to the left.
            float zone_X_left_local = Center.X - offsetH - (zoneLocalWidth / 2);
            float zone_X_right_local = Center.X - offsetH + (zoneLocalWidth / 2);
            float zoneLocalHeight = RenderingManager.ScreenSizeVirtual.Y * factorV;
            // The names are swapped, since top is the greater Y. The comparisons below use them to
            // match that, with bot as the lower bound.
            float zone_Y_top_local = Center.Y + (zoneLocalHeight / 2);
            float zone_Y_bot_local = Center.Y - (zoneLocalHeight / 2);

            if (Direction == FaceDirection.Left)
            {
                zone_X_left_local = Center.X + offsetH - (zoneLocalWidth / 2);
                zone_X_right_local = Center.X + offsetH + (zoneLocalWidth / 2);
            }

            // Scroll speed
            float notPushed_H_X = 0.0f;
            float notPushed_V_Y = 0.0f;

            // stay in peace horizontally
            if (GameManager.Players[0].Position.X < zone_X_left_local)
                notPushed_H_X = -(_elapsed * peaceSpeedH);
            else if (GameManager.Players[0].Position.X > zone_X_right_local)
                notPushed_H_X = (_elapsed * peaceSpeedH);

            // stay in peace vertically
            if (GameManager.Players[0].Position.Y < zone_Y_bot_local)
                notPushed_V_Y = -(_elapsed * peaceSpeedV);
            else if (GameManager.Players[0].Position.Y > zone_Y_top_local)
                notPushed_V_Y = (_elapsed * peaceSpeedV);



            // Quarter speed for the horizontal scroller if player is hanging
            if (GameManager.Players[0].IsHanging)
                notPushed_H_X /= 4;

            // Store current X scroll in a static field (must be before ClampCameraInLevel())
            ScrollXFrameValue = notPushed_H_X;

            // Clamp camera in level
            ClampCameraInLevel(notPushed_H_X, notPushed_V_Y);

            // Runs a second time after the clamp. The step is passed by value, so the stored value
            // stays the unclamped request, not the distance actually moved.
            ScrollXFrameValue = notPushed_H_X;

            #region Shaking

            // The shake is added after the clamp, so it can briefly push the view past the level
            // edges. It is kept apart from the stored position and only added where Position is
            // read, so the camera is back in place once the shake ends.
            if (shaking)
            {
                // Track timer
                shakeTimer += _elapsed;

                // Unset shaking
                if (shakeTimer >= shakeDuration)
                {
                    // Capping the timer at the duration makes t equal 1, so the final frame
                    // applies zero offset.
                    shaking = false;
                    shakeTimer = shakeDuration;
                }

                // Decelerating quadratic factor
                float t = shakeTimer / shakeDuration;
                // Falls off quadratically: at half time the magnitude is 0.75 of the full value.
                // Dividing by a zero duration would produce NaN or infinity.
                float factor = shakeMagnitude * (1 - t * t);

                // Random offset of this magnitude
                shakeOffset = new Vector2(NextFloat(), NextFloat()) * factor;
                // Lock offset to pixels
                shakeOffset = new Vector2(
                    0.5f * (int)(shakeOffset.X * 2),
                    0.5f * (int)(shakeOffset.Y * 2)
                    );
            }

            #endregion
        }

        /// <summary>
        /// Adds the step and clamps in a single move. If the level is smaller than the screen, the
        /// maximum bound goes negative.
        /// </summary>
        private static void ClampCameraInLevel(float _camX, float _camY)
        {
            // Tiles are 16 px, so a level 40 tiles wide with a 320 px screen gives a maximum X of
            // 320.
            int maxBoundX = (Level.Width * Tile.Width) - (RenderingManager.ScreenSizeVirtual.X);
            int maxBoundY = (Level.Height * Tile.Height) - (RenderingManager.ScreenSizeVirtual.Y);

            PositionToVec2 = new Vector2(
                MathHelper.Clamp(PositionToVec2.X + _camX, 0, maxBoundX),
                MathHelper.Clamp(PositionToVec2.Y + _camY, 0, maxBoundY)
                );
        }

        static float NextFloat()
        {
            // Returns a value evenly spread over [-1, 1).
            return (float)GameManager.Randomizer.NextDouble() * 2 - 1;
        }
        /// <summary>
        /// A new call replaces any shake in progress rather than adding to it, and the timer
        /// restarts.
        /// </summary>
        public static void Shake(int magnitude, float duration)
        {
            shaking = true;
            shakeMagnitude = magnitude;
            shakeDuration = duration;
            shakeTimer = 0;
        }
    }
}
