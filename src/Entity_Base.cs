/*
 * Base type for world entities: a position, a path, a local hit box and an active flag, plus
 * virtual update, weapon, path, hurt, reset and draw hooks that do nothing here and are filled in
 * by subclasses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja_Desktop
{
    public class Entity_Base
    {
        protected AnimState animState;
        public Vector2 Position;
        public Point PositionDefault;
        protected Vector2 velocity;
        protected BehaviorState behaviorState;
        public Point[] Path;
        protected int pathID;
        protected int pathLoop;
        public bool FollowCamera;
        protected Rectangle localBoundingRectangle;
        public bool IsActive { get; protected set; }
        /// <summary>
        /// Local box shifted by the position truncated to whole pixels; virtual so a subclass can
        /// supply a different box.
        /// </summary>
        public virtual Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Position.X + localBoundingRectangle.X;
                int top = (int)Position.Y + localBoundingRectangle.Y;
                return new Rectangle(left, top, localBoundingRectangle.Width, localBoundingRectangle.Height);
            }
        }

        public Entity_Base() { }
        public virtual void Update(GameTime _gameTime) { }
        protected virtual void UpdateWeaponry(GameTime _gameTime) { }
        /// <summary>
        /// The by-reference arguments let an override advance whichever path index, position and
        /// velocity the caller passes in.
        /// </summary>
        protected virtual void MoveOnPath(ref int _pathID, ref Vector2 _position, ref Vector2 _velocity, Point _defaultPos) { }
        /// <summary>
        /// The base hurt applies no damage and reports 0.
        /// </summary>
        public virtual int Hurt(int _damage) { return 0; }
        public virtual void TurnOn()
        {
            IsActive = true;
        }
        public virtual void TurnOff()
        {
            IsActive = false;
        }
        public virtual void Default() { }
        public virtual void Draw(GameTime _gameTime) { }
    }
}
