/*
 * An invincible trap that never moves. Once its wait ends, it alternates between about two seconds
 * of idle and about one second of attack, and resizes its collision box on given animation frames
 * so its harmful area changes with the animation. Update does nothing while the entity is dead or
 * the game state is Frozen, apart from counting down HitTimer. Hurt never removes life; it only
 * gives hit feedback. Default leaves the trap active and starting in Attack.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
    public class Entity_Enemy_Bamboo_Trap : Entity_Enemy
    {
        public Entity_Enemy_Bamboo_Trap(Point _position, Point _offset,
                                          EntitySet _spriteSet, Bhvr _behavior,
                                          FaceDirection _direction,
                                          bool _followCamera, float _waitTime,
                                          int _difficulty, int _life, float _speed, int _damages, int _points, int _bonus,
                                          bool _isInvincible, int _entID)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Type = EntityType.Enemy_BambooTrap;
            DefaultType = EntityType.Enemy_BambooTrap;
            Offset = _offset;
            zoom = 1.0f;
            OffsetDefault = _offset;
            MyBehavior = _behavior;
            Direction = _direction;
            FollowCamera = _followCamera;
            Path = MyBehavior.PathPoints;

            IsInvincible = true;
            CanOutBounds = false;
            // The configured wait only chooses on or off: any nonzero value becomes a fixed
            // 1.5-second delay, so 4 gives -1.5, while 0 starts the trap at once.
            WaitTimer = -System.Math.Abs(_waitTime == 0.0f ? 0.0f : 1.5f);
            DefaultWaitTime = -System.Math.Abs(_waitTime == 0.0f ? 0.0f : 1.5f);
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

        public override void Update(GameTime _gameTime)
        {
            float _delta = (float)_gameTime.ElapsedGameTime.TotalSeconds;
            HitTimer -= _delta;

            if (IsAlive && GameManager.GetGameState != GameManager.GState.Frozen)
            {
                if (WaitTimer >= 0)
                {
                    // Idle phase lasting about 2 s by fireTimer1. Frame 1 sets a box 24 tall
                    // covering Y -14 to 10, frames 2 and later a 2-pixel strip at Y 12 to 14, and
                    // frame 0 keeps whatever box was last set. If the set has no idle animation,
                    // the trap stays in this state doing nothing.
                    if ((animState == AnimState.Idle) && (SpriteSet.AnimIdle != null))
                    {
                        spriteEntity.PlayAnimation(SpriteSet.AnimIdle);

                        // The timer is tested before delta is added, so the switch happens on the
                        // frame after it passes 2.
                        if (fireTimer1 >= 2f)
                        {
                            animState = AnimState.Attack;
                            fireTimer1 = 0f;
                        }
                        else
                        {
                            if (spriteEntity.FrameIndex == 1)
                            {
                                localBoundingRectangle.X = -4;
                                localBoundingRectangle.Y = -14;
                                localBoundingRectangle.Width = 8;
                                localBoundingRectangle.Height = 24;
                            }
                            else if (spriteEntity.FrameIndex >= 2)
                            {
                                localBoundingRectangle.X = -4;
                                localBoundingRectangle.Y = 12;
                                localBoundingRectangle.Width = 8;
                                localBoundingRectangle.Height = 2;
                            }

                            fireTimer1 += _delta;
                        }
                    }
                    else if ((animState == AnimState.Attack) && (SpriteSet.AnimFire != null))
                    {
                        // Attack phase lasting about 1 s: frame 2 sets the 24-tall box, frames 3
                        // and later a 34-tall box reaching Y -24, and frames 0 and 1 keep the
                        // previous box.
                        spriteEntity.PlayAnimation(SpriteSet.AnimFire);

                        if (fireTimer1 >= 1f)
                        {
                            animState = AnimState.Idle;
                            fireTimer1 = 0f;
                        }
                        else
                        {
                            if (spriteEntity.FrameIndex == 2)
                            {
                                localBoundingRectangle.X = -4;
                                localBoundingRectangle.Y = -14;
                                localBoundingRectangle.Width = 8;
                                localBoundingRectangle.Height = 24;
                            }
                            else if (spriteEntity.FrameIndex >= 3)
                            {
                                localBoundingRectangle.X = -4;
                                localBoundingRectangle.Y = -24;
                                localBoundingRectangle.Width = 8;
                                localBoundingRectangle.Height = 34;
                            }

                            fireTimer1 += _delta;
                        }
                    }
                }
                else
                {
                    // While waiting, the trap is held at spawn plus offset and no cycle runs.
                    WaitTimer += _delta;
                    Point offset = PositionDefault.Add(Offset);
                    Position = new Vector2(offset.X, offset.Y);
                }
            }
        }

        /// <summary>
        /// Always returns 0 and leaves Life untouched. The sound and screen flash fire at most once
        /// per MaxHitTime, as Update counts HitTimer down.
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

        public override void TurnOn()
        {
            IsActive = true;
            HasLived = true;
        }

        /// <summary>
        /// Intentionally empty, so the trap is never switched inactive from here.
        /// </summary>
        public override void TurnOff()
        {
        }

        public override void Default()
        {
            // Unlike the other entities, the trap resets to active and already lived. It starts in
            // Attack with a zeroed timer, so its first cycle is the one-second attack once the
            // wait ends.
            IsActive = true;
            IsAlive = true;
            HasLived = true;
            Life = DefaultLife;
            Offset = OffsetDefault;
            Position = new Vector2(PositionDefault.X + Offset.X, PositionDefault.Y + Offset.Y);
            Type = DefaultType;
            behaviorState = BehaviorState.Zero;
            animState = AnimState.Attack;
            fireTimer1 = 0f;
            WaitTimer = -System.Math.Abs(DefaultWaitTime);
            camOffsetOnWake = 0;

            // The birth animation, if any, shows only until the first update after the wait, which
            // replaces it with the fire animation.
            if (SpriteSet.AnimBorn != null)
                spriteEntity.PlayAnimation(SpriteSet.AnimBorn);
            else
                spriteEntity.PlayAnimation(SpriteSet.AnimIdle);

            angle = 0.0f;

            // Reset to the small 2-pixel strip at Y 12 to 14.
            localBoundingRectangle.X = -4;
            localBoundingRectangle.Y = 12;
            localBoundingRectangle.Width = 8;
            localBoundingRectangle.Height = 2;
        }

        public override void Draw(GameTime _gameTime)
        {
            SpriteEffects effect = (SpriteEffects)Direction;
            Color color = RenderingManager.ColorHud0;

            // Always drawn, scaled by zoom and untinted, whatever HitTimer is.
            spriteEntity.Draw(_gameTime, new Vector2(Position.X - Camera.Position.X + SpriteSet.SpriteOffset.X,
                Position.Y - Camera.Position.Y + SpriteSet.SpriteOffset.Y), new Vector2(zoom), angle, effect, color);
        }
    }
}
