/*
 * Stationary arrow-shooting enemy that never moves and whose Hurt never lowers Life. Each unfrozen
 * Update keeps the idle animation and runs UpdateWeaponry, which fires a bullet every
 * SpriteSet.FireRate seconds, either straight ahead or toward the targeted player, and plays the
 * fire sound. Hurt only gives feedback and returns 0, Default restores spawn state with a head
 * start on the fire timer, and Draw renders relative to the camera.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
    public class Entity_Enemy_Arrow : Entity_Enemy
    {
        //*********************************************************//
        public Entity_Enemy_Arrow(Point _position, Point _offset, EntitySet _spriteSet, Bhvr _behavior, FaceDirection _direction, bool _followCamera, float _waitTime, int _difficulty, int _life, float _speed, int _damages, int _points, int _bonus, bool _isInvincible, int _entID)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Type = EntityType.Enemy_Arrow;
            DefaultType = EntityType.Enemy_Arrow;
            Offset = _offset;
            zoom = 1.0f;
            OffsetDefault = _offset;
            MyBehavior = _behavior;
            Direction = _direction;
            FollowCamera = _followCamera;
            IsInvincible = true;
            CanOutBounds = false;
            // Stored negative whatever sign is passed in, matching the wait countdown used by the
            // base class.
            WaitTimer = -Math.Abs(_waitTime);
            DefaultWaitTime = -Math.Abs(_waitTime);
            Difficulty = _difficulty;
            Life = _life;
            DefaultLife = _life;
            Speed = _speed;
            Damages = _damages;
            Points = _points;
            EntID = _entID;
            // LoadSpriteSet must run before Default, which reads SpriteSet.
            LoadSpriteSet(_spriteSet);
            Default();
        }

        //*********************************************************//
        public override void Update(GameTime _gameTime)
        {
            float elapsedTime = (float)_gameTime.ElapsedGameTime.TotalSeconds;

            // A frozen game state skips both animation and firing, so fireTimer1 also stops
            // advancing.
            if (IsAlive == true && GameManager.GetGameState != GameManager.GState.Frozen)
            {
                #region Movement
                animState = AnimState.Idle;
                spriteEntity.PlayAnimation(SpriteSet.AnimIdle);

                UpdateWeaponry(_gameTime);
                #endregion
            }
        }

        protected override void UpdateWeaponry(GameTime _gameTime)
        {
            // The timer is checked before it is advanced, so with FireRate 1 and Default's start
            // value of 0.25 the first shot comes after about 0.75 s of updates, then about every 1
            // s.
            if (fireTimer1 >= SpriteSet.FireRate)
            {
                isFiring = true;
                Vector2 dir;

                // Facing right fires right; facing left fires left.
                if (Direction == FaceDirection.Right) { dir = new Vector2(1f, 0); }
                else { dir = new Vector2(-1f, 0); }

                if (SpriteSet.AimPlayer)
                {
                    // Aiming replaces the facing direction with the unit vector toward the
                    // targeted player.
                    dir = (GameManager.Players[GameManager.GetTargetPlayer(Position, false)].Position - Position);
                    dir.Normalize();
                }

                // Scaled after normalizing, so BulletSpeed alone sets the bullet's speed in both
                // modes.
                dir = dir * SpriteSet.BulletSpeed;

                // The horizontal spawn offset is mirrored by facing; the vertical offset is
                // multiplied by dir.Y, so an unaimed horizontal shot spawns at Position.Y.
                GameManager.FireBullet(new Point((int)(Position.X + ((Direction == FaceDirection.Right) ? SpriteSet.BulletOffset.X : -SpriteSet.BulletOffset.X)),
                    (int)(Position.Y + SpriteSet.BulletOffset.Y * dir.Y)),
                    dir,
                    0f, 0f, false, FollowCamera, SpriteSet.AnimBullet, SpriteSet.AnimImpact, SpriteSet.WeapSheetID, BulletType.Arrow, false, 2f, SpriteSet.Bounds, 5, false, -1);

                // Resets to 0 rather than subtracting FireRate, so time past the threshold is
                // dropped.
                fireTimer1 = 0f;
                AudioManager.Play(SpriteSet.SoundFire);
            }

            fireTimer1 += (float)_gameTime.ElapsedGameTime.TotalSeconds;
            wasFiring = isFiring;
        }
        //*********************************************************//
        public override int Hurt(int _damage)
        {
            // Feedback only: Life is never reduced and 0 is returned for every hit.
            AudioManager.Play(AudioManager.Sounds.Sound_Invincible);
            GameManager.FlashScreen(RenderingManager.ColorHud0 * 0.05f, 0.05f);

            return 0;
        }
        //*********************************************************//
        public override void Default()
        {
            IsActive = false;
            IsAlive = true;
            HasLived = false;
            Life = DefaultLife;
            Offset = OffsetDefault;
            Position = new Vector2(PositionDefault.X + Offset.X, PositionDefault.Y + Offset.Y);
            Type = DefaultType;
            behaviorState = BehaviorState.Zero;
            animState = AnimState.Idle;
            // Starts partway into the fire cycle rather than at zero, shortening the first wait.
            fireTimer1 = 0.25f;
            WaitTimer = -Math.Abs(DefaultWaitTime);
            camOffsetOnWake = 0;
            if (SpriteSet.AnimIdle != null)
            { spriteEntity.PlayAnimation(SpriteSet.AnimIdle); }
            angle = 0f;
        }
        //*********************************************************//
        public override void Draw(GameTime _gameTime)
        {
            #region Variables
            // Casts the facing enum straight to SpriteEffects, so its numeric values decide
            // whether the sprite is flipped.
            SpriteEffects drawDirection = (SpriteEffects)Direction;
            Color drawColor = RenderingManager.ColorHud0;
            Vector2 drawPosition = Position;
            #endregion

            // World position minus camera position gives screen position, shifted by the set's
            // sprite offset.
            spriteEntity.Draw(_gameTime,
                            new Vector2(drawPosition.X - Camera.Position.X + SpriteSet.SpriteOffset.X, drawPosition.Y - Camera.Position.Y + SpriteSet.SpriteOffset.Y),
                            new Vector2(zoom),
                            angle,
                            drawDirection,
                            drawColor);
        }
    }
}
