/*
 * Holds one piece of an Entity_Enemy, with its own position, angle, life, hit box and animated
 * sprite, and refers back to its owner for the hit-flash time and for the offset used on reset.
 * The owner builds it from a home point plus offset, calls Hurt when it is struck, Default to put
 * it back, and Draw each frame, which tints it while HitTimer is above zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja_Desktop
{
    public class EntityPart
    {
        /// <summary>
        /// Owning enemy; its MaxHitTime is read when this part is hit and its Offset when the part
        /// is reset.
        /// </summary>
        Entity_Enemy master;

        public Vector2 Position;
        public Point DefaultPosition;
        public Point Offset;
        public Vector2 Velocity;
        public int PathID;
        private float angleDefault;
        public float AngleDefault { get { return angleDefault; } }
        public float Angle;
        public int Life;
        int defaultLife;
        bool isInvincible;
        public bool Collidable;
        public float HitTimer, FireTimer;
        public double FireAngle;
        Rectangle localBounds;
        /// <summary>
        /// The local box shifted by the position truncated to whole pixels; for example Position
        /// (10.7, 20.2) with local bounds (2, 4, 8, 8) gives (12, 24, 8, 8).
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Position.X + localBounds.X;
                int top = (int)Position.Y + localBounds.Y;
                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }
        public EntitySet SpriteSet;
        public SpriteAnimated SpriteEntity;

        public EntityPart(Entity_Enemy _master, Point _position, Point _offset, float _angleDefault, SpriteAnimation _idleAnim, int _sheetID, Rectangle _bound, int _life, bool _isInv, bool _collidable)
        {
            master = _master;
            Position = new Vector2(_position.X + _offset.X, _position.Y + _offset.Y);
            DefaultPosition = _position;
            Offset = _offset;
            angleDefault = _angleDefault;
            Angle = _angleDefault;
            localBounds = _bound;
            Life = defaultLife = _life;
            isInvincible = _isInv;
            Collidable = _collidable;

            SpriteEntity.PlayAnimation(_idleAnim, RenderingManager.GameSheets[_sheetID]);
        }

        public void Draw(GameTime _gameTime, SpriteEffects _flip)
        {
            Color color = HitTimer > 0 ? RenderingManager.ColorHud2 : RenderingManager.ColorHud0;
            Draw(_gameTime, _flip, color);
        }
        public void Draw(GameTime _gameTime, SpriteEffects _flip, Color _color)
        {
            if (!SpriteEntity.IsOver)
            {
                SpriteEntity.Draw(_gameTime, new Vector2(Position.X - Camera.Position.X, Position.Y - Camera.Position.Y), Angle, _flip, _color);
            }
        }

        /// <summary>
        /// Restores life, angle and path index, and places the part at its home point plus its own
        /// offset plus the owner's current offset.
        /// </summary>
        public void Default()
        {
            Life = defaultLife;
            Position = new Vector2(DefaultPosition.X + Offset.X + master.Offset.X, DefaultPosition.Y + Offset.Y + master.Offset.Y);

            Angle = angleDefault;
            PathID = 0;
        }

        /// <summary>
        /// Returns 5 whenever damage is applied, whether the part survives or dies, and 0 if it is
        /// invincible or its life is already zero or below. Only a surviving part starts its hit
        /// timer: Life 3 and damage 2 leave Life 1 with HitTimer set, and a further 3 leaves Life
        /// -2 with no timer.
        /// </summary>
        public int Hurt(int _damage)
        {
            if (!isInvincible && Life > 0)
            {
                Life -= _damage;
                if (Life > 0)
                {
                    HitTimer = master.MaxHitTime;
                    return 5;
                }
                else
                {
                    return 5;
                }
            }
            return 0;
        }
    }
}
