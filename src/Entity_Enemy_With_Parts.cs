/*
 * Runs a path-following, shooting enemy that can carry three attached EntityPart pieces. When the
 * sprite set has more than 35 custom animations, SetType builds the parts and widens a part-aware
 * bounding box. Each frame, Update ticks hit timers, handles death, and holds the enemy at its
 * start until a negative WaitTimer climbs to zero. After that it plays the born animation if there
 * is one and steps along the path through MoveOnPath's state machine: Zero, then PathPoints, then
 * End, and back through StartOffset when the path loops. The constructor must set Position before
 * LoadSpriteSet, because SetType measures the parts against it, and Default then restores every
 * runtime value and each part.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
	public class Entity_Enemy_With_Parts : Entity_Enemy
	{
        /// <summary>
        /// Box relative to Position that covers the parts. It stays Rectangle.Empty when Parts is
        /// null.
        /// </summary>
        protected Rectangle boundsWithParts;
        public EntityPart[] Parts = null;

        /// <summary>
        /// Bounds in world space. Without parts they fall back to the sprite set's own bounds.
        /// </summary>
        public Rectangle BoundingRectangleFull
        {
            get
            {
                if (Parts == null)
                {
                    int left_2 = (int)Position.X + SpriteSet.Bounds.X;
                    int top_2 = (int)Position.Y + SpriteSet.Bounds.Y;
                    return new Rectangle(left_2, top_2, SpriteSet.Bounds.Width, SpriteSet.Bounds.Height);
                }
                int left = (int)Position.X + boundsWithParts.X;
                int top = (int)Position.Y + boundsWithParts.Y;
                return new Rectangle(left, top, boundsWithParts.Width, boundsWithParts.Height);
            }
        }

        /// <summary>
        /// The same box as BoundingRectangleFull, shifted by the camera into screen coordinates.
        /// </summary>
        public Rectangle BoundingRectangleFullLocal
        {
            get
            {
                if (Parts == null)
                {
                    int left_2 = (int)Position.X + SpriteSet.Bounds.X - (int)Camera.Position.X;
                    int top_2 = (int)Position.Y + SpriteSet.Bounds.Y - (int)Camera.Position.Y;
                    return new Rectangle(left_2, top_2, SpriteSet.Bounds.Width, SpriteSet.Bounds.Height);
                }
                int left = (int)Position.X + boundsWithParts.X - (int)Camera.Position.X;
                int top = (int)Position.Y + boundsWithParts.Y - (int)Camera.Position.Y;
                return new Rectangle(left, top, boundsWithParts.Width, boundsWithParts.Height);
            }
        }

        public Entity_Enemy_With_Parts(Point _position, Point _offset, EntitySet _spriteSet, Bhvr _behavior,
            FaceDirection _direction, bool _followCamera, float _waitTime, int _difficulty, int _life,
            float _speed, int _damages, int _points, int _bonus, bool _isInvincible, int _entID)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Type = EntityType.Enemy_With_Parts;
            DefaultType = EntityType.Enemy_With_Parts;
            Offset = _offset; zoom = 1f;
            OffsetDefault = _offset;
            MyBehavior = _behavior;
            Direction = _direction;
            FollowCamera = _followCamera;
            Path = MyBehavior.PathPoints;
            IsInvincible = _isInvincible;
            CanOutBounds = false;

            // Stored as a negative number that Update counts up toward zero, so a wait of 1.5 (or
            // -1.5, since the sign is dropped) holds the enemy still for 1.5 s before it moves.
            WaitTimer = -Math.Abs(_waitTime);
            DefaultWaitTime = -Math.Abs(_waitTime);
            Difficulty = _difficulty;
            Life = _life;
            DefaultLife = _life;
            Speed = _speed;
            Damages = _damages;
            Points = _points;
            EntID = _entID;
            LoadSpriteSet(_spriteSet);
            Default();
        }

        public override void LoadSpriteSet(EntitySet _spriteSet)
        {
            SpriteSet = _spriteSet;
            if (SpriteSet.AnimIdle != null)
                spriteEntity.PlayAnimation(SpriteSet.AnimIdle, RenderingManager.GameSheets[SpriteSet.SheetID]);
            else
                spriteEntity.PlayAnimation(SpriteSet.AnimMove, RenderingManager.GameSheets[SpriteSet.SheetID]);
            // SetType reads AnimCustoms, so it has to run after SpriteSet is assigned.
            SetType();
            localBoundingRectangle = SpriteSet.Bounds;
        }

        public override void SetType()
        {
            // The parts use custom animations 33, 34 and 35, so the array needs at least 36
            // entries. A shorter set leaves the enemy without parts.
            if (SpriteSet.AnimCustoms != null && SpriteSet.AnimCustoms.Length > 35)
            {
                Parts = new [] 
                {
                    new EntityPart(this, PositionDefault, new Point(-6, -32), 0f, SpriteSet.AnimCustoms[33], SpriteSet.SheetID, new Rectangle(-38, -12, 70, 26), 10000, false, true),
                    new EntityPart(this, PositionDefault, new Point(133, -11), 0f, SpriteSet.AnimCustoms[35], SpriteSet.SheetID, new Rectangle(-32, -14, 36, 28), 10000, true, true),
                    new EntityPart(this, PositionDefault, new Point(93, -10), 0f, SpriteSet.AnimCustoms[34], SpriteSet.SheetID, new Rectangle(-20, -37, 30, 76), 10000, true, true)
                };
            }
            else Parts = null;

            // This runs after the constructor's IsInvincible assignment, so the body ends up
            // invincible whatever _isInvincible was passed.
            IsInvincible = true;
            //Get Bounds considering parts
            if (Parts != null)
            {
                // Starting from an empty rectangle at the origin keeps Position itself inside the
                // box. Each part can then only push an edge outward.
                boundsWithParts = Rectangle.Empty;
                for (int i = 0; i < Parts.Length; i++)
                {
                    // Moving the left edge keeps the right edge fixed. For example, a part whose
                    // left edge lies 38 px left of Position moves X from 0 to -38 and adds 38 to
                    // Width.
                    if (Parts[i].BoundingRectangle.Left - (int)Position.X < boundsWithParts.Left)
                        boundsWithParts = new Rectangle(Parts[i].BoundingRectangle.Left - (int)Position.X, boundsWithParts.Y, boundsWithParts.Width + boundsWithParts.Left - (Parts[i].BoundingRectangle.Left - (int)Position.X), boundsWithParts.Height);
                    // The right and bottom checks measure a part by half its bounding size plus
                    // its offset, instead of by its bounding rectangle's edges.
                    if (Parts[i].BoundingRectangle.Width / 2 + Parts[i].Offset.X > boundsWithParts.X + boundsWithParts.Width)
                        boundsWithParts = new Rectangle(boundsWithParts.X, boundsWithParts.Y, -boundsWithParts.X + Parts[i].Offset.X, boundsWithParts.Height);
                    if (Parts[i].BoundingRectangle.Top - (int)Position.Y < boundsWithParts.Top)
                        boundsWithParts = new Rectangle(boundsWithParts.X, Parts[i].BoundingRectangle.Top - (int)Position.Y, boundsWithParts.Width, boundsWithParts.Height + boundsWithParts.Top - (Parts[i].BoundingRectangle.Top - (int)Position.Y));
                    if (Parts[i].BoundingRectangle.Height / 2 + Parts[i].Offset.Y > boundsWithParts.Y + boundsWithParts.Height)
                        boundsWithParts = new Rectangle(boundsWithParts.X, boundsWithParts.Y, boundsWithParts.Width, -boundsWithParts.Y + Parts[i].Offset.Y);
                }
            }
            else boundsWithParts = Rectangle.Empty;
        }

        public override void Update(GameTime _gameTime)
        {
            float elapsed = (float)_gameTime.ElapsedGameTime.TotalSeconds;

            // Hit timers keep counting down even after death, so a hit tint always fades.
            HitTimer -= elapsed;
            if (Parts != null)
                for (int i = 0; i < Parts.Length; i++)
                    Parts[i].HitTimer -= elapsed;

            if (IsAlive)
            {
                // Setting IsAlive to false makes this death branch run only once. It is the point
                // where a Life drop from Hurt takes effect.
                if (Life <= 0)
                {
                    spriteEntity.PlayAnimation(SpriteSet.AnimDie);
                    animState = AnimState.Die;
                    IsAlive = false;
                }
                else
                {
                    // Once waiting is over, the enemy goes through the born animation if it has
                    // one, then moves along its path. A wait of zero is no wait.
                    if (WaitTimer >= 0f)
                    {
                        // The born animation only starts from Idle or continues from Born, so it
                        // plays once per wake. The enemy moves along its path while it plays.
                        if (SpriteSet.AnimBorn != null && (animState == AnimState.Idle || animState == AnimState.Born))
                        {
                            animState = AnimState.Born;
                            spriteEntity.PlayAnimation(SpriteSet.AnimBorn);
                            if (spriteEntity.IsOver)
                                animState = AnimState.Move;
                        }
                        else
                        {
                            spriteEntity.PlayAnimation(SpriteSet.AnimMove);
                            if (animState == AnimState.Idle && SpriteSet.AnimIdle != null)
                                spriteEntity.SetExplicitFrame((int)Position.X / Tile.Width);
                            animState = AnimState.Move;
                        }

                        // Zero means the camera position has not been recorded yet. If the camera
                        // really sits at X 0 on wake, the value is taken again on a later frame.
                        if (FollowCamera && camOffsetOnWake == 0)
                            camOffsetOnWake = (int)Camera.Position.X;
                        MoveOnPath(ref pathID, ref Position, ref velocity, PositionDefault);
                        // The 0.5 dead zone keeps small sideways motion from flipping the sprite.
                        if (velocity.X > 0.5f)
                            Direction = FaceDirection.Right;
                        else if (velocity.X < -0.5f)
                            Direction = FaceDirection.Left;
                    }
                    else
                    {
                        WaitTimer += elapsed;
                        // While waiting, the enemy is pinned to its default position plus Offset.
                        Point offset = PositionDefault.Add(Offset);
                        Position = new Vector2(offset.X, offset.Y);
                    }
                }
            }
        }

        protected override void UpdateWeaponry(GameTime _gameTime)
        {
            // Holding the timer at FireRate during the born animation lets the first shot go off
            // as soon as the enemy can fire.
            if (animState == AnimState.Born)
                fireTimer1 = SpriteSet.FireRate;
            else
            {
                if (IsAlive && fireTimer1 >= SpriteSet.FireRate)
                {
                    isFiring = true;
                    Vector2 _velocity;
                    if (Direction == FaceDirection.Right)
                        _velocity = new Vector2(1f, 0f);
                    else _velocity = new Vector2(-1f, 0f);

                    if (SpriteSet.AimPlayer)
                    {
                        // When aiming, the shot points at the targeted player. Otherwise it flies
                        // straight along the facing direction.
                        _velocity = Vector2.Subtract(GameManager.Players[GameManager.GetTargetPlayer(Position, false)].Position, Position);
                        _velocity.Normalize();
                    }
                    _velocity = Vector2.Multiply(_velocity, SpriteSet.BulletSpeed);
                    // The horizontal spawn offset is mirrored by facing. The vertical offset is
                    // multiplied by the bullet's Y velocity, so a level shot spawns at Position.Y.
                    GameManager.FireBullet(new Point((int)(Position.X + (Direction == FaceDirection.Right ? SpriteSet.BulletOffset.X : -SpriteSet.BulletOffset.X)),
                        (int)(Position.Y + (SpriteSet.BulletOffset.Y) * _velocity.Y)), _velocity, 0f, 0f,
                        false, FollowCamera, SpriteSet.AnimBullet, SpriteSet.AnimImpact, SpriteSet.WeapSheetID, BulletType.Arrow, false, 2f, new Rectangle(0, 0, 2, 2), 5, false, -1);
                    fireTimer1 = 0f;
                    AudioManager.Play(SpriteSet.SoundFire);
                }
                // The timer restarts from zero after a shot, so shots come at most once every
                // FireRate seconds.
                fireTimer1 += (float)_gameTime.ElapsedGameTime.TotalSeconds;
            }
            wasFiring = isFiring;
        }

        protected override void MoveOnPath(ref int _pathID, ref Vector2 _position, ref Vector2 _velocity, Point _defaultPos)
        {
            // Path points are offsets from this start point, not absolute positions.
            Point start = _defaultPos.Add(Offset);
            float _speed = Speed;

            // A camera-following enemy shifts its start by how far the camera has moved since it
            // woke, so the whole path travels with the screen.
            if (FollowCamera) 
                start.X += (int)Camera.Position.X - camOffsetOnWake;
            
            //Move into entity Default position at start
            if (behaviorState == BehaviorState.Zero)
            {
                // The first call snaps to the start point. No movement happens in this frame.
                _position = new Vector2(start.X, start.Y);
                behaviorState = BehaviorState.PathPoints;
            }
            else if (behaviorState == BehaviorState.StartOffset)
            {
                Point pos = start.Add(Path[_pathID]);
                Vector2 offsetValue = new Vector2(pos.X, pos.Y);
                Vector2 direction = Vector2.Subtract(offsetValue, _position);
                // In StartOffset the enemy glides toward the current path point at Speed per frame
                // and only changes state once within one step of it. It does not snap onto the
                // point.
                if (Vector2.Distance(_position, offsetValue) > _speed)
                {
                    direction.Normalize();
                    _velocity = Vector2.Multiply(direction, _speed);
                    _position = _position + _velocity;
                }
                else
                {
                    behaviorState = BehaviorState.PathPoints;
                }
            }
            else if (behaviorState == BehaviorState.PathPoints)
            {
                float distMoved = 0f;
                float distToMove;

                // The frame's camera scroll is added first, so a following enemy stays in place on
                // screen before the path step is applied.
                if (FollowCamera) _position.X += Camera.ScrollXFrameValue;

                if (_speed > 0f)
                {
                    // Each call spends a budget of Speed pixels, possibly across several points.
                    // Example: with Speed 3, a point 1 px away and the next 5 px beyond it, the
                    // enemy reaches the first point, advances pathID and moves 2 px toward the
                    // next. A Speed of zero or less never moves.
                    while (distMoved < _speed)
                    {
                        Point offset = start.Add(Path[_pathID]);
                        Vector2 direction = Vector2.Subtract(new Vector2(offset.X, offset.Y), _position);
                        distToMove = direction.Length();
                        if (distToMove > _speed - distMoved)
                        {
                            direction.Normalize();
                            _velocity = Vector2.Multiply(direction, _speed - distMoved);
                            _position = _position + _velocity;
                            distMoved += _speed - distMoved; break;
                        }
                        else
                        {
                            // Reaching the last point ends the path even if budget is left, and
                            // sets State to End.
                            if (_pathID == Path.Length - 1)
                            {
                                if (direction != Vector2.Zero) direction.Normalize();
                                _velocity = Vector2.Multiply(direction, distToMove);
                                _position = _position + _velocity;
                                distMoved = Speed;
                                behaviorState = BehaviorState.End; break;
                            }
                            else
                            {
                                // Normalizing a zero vector is skipped when the enemy already sits
                                // on the point.
                                if (distToMove != 0f)
                                {
                                    direction.Normalize();
                                    _velocity = Vector2.Multiply(direction, distToMove);
                                    _position = _position + _velocity;
                                }
                                _pathID++;
                                distMoved += distToMove;
                            }
                        }
                    }
                }
            }
            else if (behaviorState == BehaviorState.End)
            {
                if (MyBehavior.LoopPath)
                {
                    // A looping path restarts from point 0 after the default wait again, because
                    // Update only moves once WaitTimer is back to zero. StartOffset then glides it
                    // to the first point.
                    _pathID = 0;
                    WaitTimer = DefaultWaitTime;
                    behaviorState = BehaviorState.StartOffset;
                }
                else
                {
                    if (MyBehavior.FollowPlayerX && animState == AnimState.Move)
                    {
                        // A non-looping enemy can track the targeted player on each axis, limited
                        // to Speed per frame. Example: 10 px right of the player with Speed 3
                        // moves it 3 px left.
                        float difference = _position.X - GameManager.Players[GameManager.GetTargetPlayer(Position, false)].Position.X;
                        if (difference != 0f)
                            _position = _position + new Vector2(MathHelper.Clamp(-difference, -_speed, _speed), 0f);
                    }
                    if (MyBehavior.FollowPlayerY && animState == AnimState.Move)
                    {
                        float difference = _position.Y - GameManager.Players[GameManager.GetTargetPlayer(Position, false)].Position.Y;
                        if (difference != 0f)
                            _position = _position + new Vector2(0f, MathHelper.Clamp(-difference, -_speed, _speed));
                    }
                }
            }
        }

        public override int Hurt(int _damage)
        {
			// Damage only lands while the body is not invincible and still alive, and the return
			// value is 0 otherwise.
			if (!IsInvincible && Life > 0)
            {
                Life -= _damage;
                if (Life > 0)
                {
                    HitTimer = MaxHitTime; AudioManager.Play(SpriteSet.SoundImpact);
                    // A surviving hit returns 5 and starts the hit tint. A killing hit returns
                    // Points, counts the kill and flashes the screen.
                    return 5;
                }
                else
                {
                    GameManager.countMonsters++; GameManager.FlashScreen(RenderingManager.ColorHud0 * 0.05f, 0.05f);
                    AudioManager.Play(SpriteSet.SoundDie);
                    return Points;
                }
            }
            return 0;
        }

        public override void Default()
        {
            // The enemy starts inactive, unlike the timed block, which starts active.
            IsActive = false;
            IsAlive = true;
            HasLived = false;
            Life = DefaultLife;
            Offset = OffsetDefault;
            Position = new Vector2(PositionDefault.X + Offset.X, PositionDefault.Y + Offset.Y);
            Type = DefaultType;
            behaviorState = BehaviorState.Zero;
            animState = AnimState.Idle;
            // The wait is stored negative again so Update treats it as a countdown.
            WaitTimer = -Math.Abs(DefaultWaitTime);
            camOffsetOnWake = 0;
            if (SpriteSet.AnimIdle != null)
                spriteEntity.PlayAnimation(SpriteSet.AnimIdle);
            else
                spriteEntity.PlayAnimation(SpriteSet.AnimMove);
            pathID = 0;
            pathLoop = 0;
            angle = 0f;
            // Each part is reset too, so a respawn restores the parts along with the body.
            if (Parts != null)
                for (int i = 0; i < Parts.Length; i++)
                    Parts[i].Default();
            Path = MyBehavior.PathPoints;
        }

        public override void Draw(GameTime _gameTime)
        {
            SpriteEffects flip = (SpriteEffects)Direction;
            // The body is tinted reddish while its hit timer runs.
            Color tint = HitTimer > 0f ? new Color(1f, 0.8f, 0.8f) : RenderingManager.ColorHud0;

            // The body stops drawing once its death animation has finished. The parts are still
            // drawn with the same flip.
            if (animState != AnimState.Die || !spriteEntity.IsOver)
                spriteEntity.Draw(_gameTime, new Vector2(Position.X - Camera.Position.X + SpriteSet.SpriteOffset.X, Position.Y - Camera.Position.Y + SpriteSet.SpriteOffset.Y), new Vector2(zoom), angle, flip, tint);

            if (Parts != null)
                for (int i = 0; i < Parts.Length; i++)
                    Parts[i].Draw(_gameTime, flip);
        }
	}
}
