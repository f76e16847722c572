/*
 * A reusable projectile: Reset parks it inactive, Fire re-arms it with animation, timing,
 * collision shape, damage and owner, and Update advances it each frame. Update first counts down
 * an optional start delay, then ages the bullet, clears IsAlive once its time to live is used up,
 * and moves it by velocity. Collision shapes are built in world space from Position plus a local
 * box offset, or from Position and a radius. Update never checks IsAlive, so callers must skip
 * dead bullets themselves.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
    public class Entity_Bullet
    {
        public SpriteAnimated SpriteBullet;
        public SpriteAnimation AnimImpact;
        public int SheetID;

        public Vector2 Position;
        public Vector2 Velocity;

        public bool FollowAngle;
        private bool followCam; // "global" bullets; bounding box remains unchanged relative to the position
        private Rectangle boundingBox;
        public bool UseBoundingCircle;
        private float boundingCircleRadius;

        private BulletType bulletType;

        public int Damage; // deal this much damage to enemies (or someone) who get hit
        public int OwnerID;

        public bool IsAlive;

        /// <summary>
        /// Seconds counted only after WaitTime has run out.
        /// </summary>
        public float LifeTime;

        public float WaitTime;
        /// <summary>
        /// Zero or less means the bullet never expires by time.
        /// </summary>
        public float TimeToLive;

        public bool Invincible; // while alive, cannot be destroyed

        private Color color;
        
        public BulletType GetBulletType()
        {
            return this.bulletType;
        }

        public Rectangle GetWorldBoundingBox()
        {
            // The box is an offset from Position, e.g. Position (100.7, 50) with box (-4, -2, 8,
            // 4) gives (96, 48, 8, 4) after truncation.
            int x = (int)this.Position.X + this.boundingBox.X;
            int w = this.boundingBox.Width;
            int y = (int)this.Position.Y + this.boundingBox.Y;
            int h = this.boundingBox.Height;
            return new Rectangle(x, y, w, h);
        }
        public Circle GetWorldBoundingCircle()
        {
            return new Circle(this.Position, this.boundingCircleRadius);
        }
        public SpriteEffects GetSpriteEffects()
        {
            // Zero or purely vertical velocity keeps the sprite unflipped.
            if (this.Velocity.X < 0)
            {
                return SpriteEffects.FlipHorizontally;
            }
            return SpriteEffects.None;
        }
        
        //
        // CONSTRUCTORS
        //
        public Entity_Bullet()
        {
            this.Reset();
        }

        public void Reset()
        {
            // Negative coordinates keep an unused bullet away from the play area.
            this.Position = new Vector2(-100, -100);
            this.Velocity = new Vector2();
            this.FollowAngle = false;
            this.followCam = false;
            this.boundingBox = new Rectangle(0, 0, 2, 2);
            this.UseBoundingCircle = false;
            this.boundingCircleRadius = 2;
            this.bulletType = BulletType.Arrow;
            this.IsAlive = false;
            this.LifeTime = 0;
            this.WaitTime = 0;
            this.TimeToLive = 0;
            this.color = RenderingManager.ColorHud0;
        }
        
        //
        // FIRE THE BULLET
        //
        public void Fire(
            SpriteAnimation _animBullet, SpriteAnimation _animImpact, int _sheetID,
            float _waitTime, float _timeToLive,
            Point _pos, Vector2 _vel,
            bool _followAngle, bool _followCam,
            BulletType _bulletType, bool _useBcircle, float _bcircleRadius, Rectangle _bbox,
			int _damage, bool _invincible, int _ownerID)
        {
            // SpriteBullet must be assigned before Fire is called; neither the constructor nor
            // Reset creates it.
            this.SpriteBullet.PlayAnimation(_animBullet, RenderingManager.GameSheets[_sheetID], true);
            this.AnimImpact = _animImpact;
            this.SheetID = _sheetID;

            this.IsAlive = true;
            this.LifeTime = 0.0f;

            this.WaitTime = _waitTime;
            this.TimeToLive = _timeToLive;

            this.Invincible = _invincible;

            this.OwnerID = _ownerID;

            this.bulletType = _bulletType;
            this.UseBoundingCircle = _useBcircle;
            this.boundingCircleRadius = _bcircleRadius;
            this.boundingBox = _bbox;
            this.Damage = _damage;

            this.color = RenderingManager.ColorHud0;

            // The start point is whole pixels, converted to the float position.
            this.Position = new Vector2(_pos.X, _pos.Y);
            this.Velocity = _vel;
            this.FollowAngle = _followAngle;
            this.followCam = _followCam;
        }

        //
        // UPDATE AND DRAW
        //
        public void Update(GameTime _gametime)
        {
            float elapsedGametimeSeconds = (float)_gametime.ElapsedGameTime.TotalSeconds;

            // During the delay neither LifeTime nor Position changes, and any time overshooting
            // zero is not carried into LifeTime.
            if (this.WaitTime > 0)
            {
                this.WaitTime -= elapsedGametimeSeconds;
            }
            else
            {
                this.LifeTime += elapsedGametimeSeconds;

                // With TimeToLive 2, the frame reaching 2.0 seconds marks it dead but still moves
                // it once more.
                if (this.TimeToLive > 0 && this.LifeTime >= this.TimeToLive)
                {
                    this.IsAlive = false;
                }

                if (this.followCam)
                {
                    // The camera scroll value is treated as an extra horizontal velocity, e.g.
                    // velocity (100, 0), scroll 50 and 0.5 seconds move the bullet 75 units.
                    this.Position += ((this.Velocity + new Vector2(Camera.ScrollXFrameValue, 0)) * elapsedGametimeSeconds);
                }
                else
                {
                    this.Position += (this.Velocity * elapsedGametimeSeconds);
                }
            }
        }
    }
}
