/*
 * A stationary, invincible wheel. After its wait, it plays a birth animation once and then stays
 * in Move; nothing here changes its position except pinning it to spawn plus offset while waiting.
 * Hurt never lowers Life, so the death branch in Update fires only if Life is already zero or
 * below. Default leaves it inactive and not yet lived.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
    public class Entity_Enemy_Wheel_Static : Entity_Enemy
    {
        public Entity_Enemy_Wheel_Static(Point _position, Point _offset,
                                           EntitySet _spriteSet, Bhvr _behavior,
                                           FaceDirection _direction,
                                           bool _followCamera, float _waitTime,
                                           int _difficulty, int _life, float _speed, int _damages, int _points, int _bonus,
                                           bool _isInvincible, int _entID)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Type = EntityType.Enemy_Wheel_static;
            DefaultType = EntityType.Enemy_Wheel_static;
            Offset = _offset;
            zoom = 1.0f;
            OffsetDefault = _offset;
            MyBehavior = _behavior;
            Direction = _direction;
            FollowCamera = _followCamera;

            IsInvincible = true;
            CanOutBounds = false;
            WaitTimer = -System.Math.Abs(_waitTime);
            DefaultWaitTime = -System.Math.Abs(_waitTime);
            Difficulty = _difficulty;
            Life = _life;
            DefaultLife = _life;
            Damages = _damages;
            Points = _points;
            EntID = _entID;

            LoadSpriteSet(_spriteSet);
            Default();
        }

        public override void Update(GameTime _gameTime)
        {
            float _delta = (float)_gameTime.ElapsedGameTime.TotalSeconds;
            HitTimer -= _delta;

            if (IsAlive)
            {
                // Plays the death animation once and marks the wheel dead. Later updates skip
                // everything because IsAlive is false.
                if (Life <= 0)
                {
                    spriteEntity.PlayAnimation(SpriteSet.AnimDie);
                    animState = AnimState.Die;
                    IsAlive = false;
                    return;
                }

                if (WaitTimer >= 0)
                {
                    // Passing the outer test means WaitTimer is at least 0, so this holds only
                    // when it is exactly 0, as with a configured wait of 0. In that case the wheel
                    // stays Idle every frame and never plays its birth animation.
                    if ((WaitTimer <= 0) && (animState == AnimState.Idle) && (SpriteSet.AnimIdle != null))
                    {
                        animState = AnimState.Idle;
                        spriteEntity.PlayAnimation(SpriteSet.AnimIdle);
                    }
                    else
                    {
                        if (SpriteSet.AnimBorn != null)
                        {
                            // Idle or Born enters Born and keeps replaying it until the animation
                            // reports over, then switches to Move. Move matches neither branch, so
                            // the last animation stays on screen.
                            if ((animState == AnimState.Idle) || (animState == AnimState.Born))
                            {
                                animState = AnimState.Born;
                                spriteEntity.PlayAnimation(SpriteSet.AnimBorn);

                                if (spriteEntity.IsOver)
                                    animState = AnimState.Move;
                            }
                        }
                    }

                    if (FollowCamera && camOffsetOnWake == 0)
                        camOffsetOnWake = (int)Camera.Position.X;
                }
                else
                {
                    // Waiting: count up toward zero and hold the wheel at spawn plus offset.
                    WaitTimer += _delta;
                    Point offset = PositionDefault.Add(Offset);
                    Position = new Vector2(offset.X, offset.Y);
                }
            }
        }

        /// <summary>
        /// Always returns 0 and leaves Life untouched; the sound and flash fire at most once per
        /// MaxHitTime.
        /// </summary>
        public override int Hurt(int _damage)
        {
            if (HitTimer <= 0)
            {
                HitTimer = MaxHitTime;
                AudioManager.Play(AudioManager.Sounds.Sound_Invincible);
                GameManager.FlashScreen(RenderingManager.ColorHud0 * 0.05f, 0.05f);
            }

            return 0;
        }

        public override void Default()
        {
            // Inactive and not yet lived until turned on, with Life and the wait restored.
            IsActive = false;
            IsAlive = true;
            HasLived = false;
            Life = DefaultLife;
            Offset = OffsetDefault;
            Position = new Vector2(PositionDefault.X + Offset.X, PositionDefault.Y + Offset.Y);
            Type = DefaultType;
            behaviorState = BehaviorState.Zero;
            animState = AnimState.Idle;
            WaitTimer = -System.Math.Abs(DefaultWaitTime);
            camOffsetOnWake = 0;

            // Sprite sets without an idle animation fall back to the move animation.
            if (SpriteSet.AnimIdle != null)
                spriteEntity.PlayAnimation(SpriteSet.AnimIdle);
            else
                spriteEntity.PlayAnimation(SpriteSet.AnimMove);

            angle = 0.0f;
        }

        public override void Draw(GameTime _gameTime)
        {
            SpriteEffects effect = (SpriteEffects)Direction;
            Color color = RenderingManager.ColorHud0;

            // Drawn every frame, scaled by zoom, with no hit tint.
            spriteEntity.Draw(_gameTime, new Vector2(Position.X - Camera.Position.X + SpriteSet.SpriteOffset.X,
                Position.Y - Camera.Position.Y + SpriteSet.SpriteOffset.Y), new Vector2(zoom), angle, effect, color);
        }
    }
}
