/*
 * An invincible ninja that leaps up from below its spawn point and slashes, looping Idle, Born,
 * Attack, Idle. Its Y follows a sine arc: spawn + 160 - 160·sin(fireTimer2 / 0.725). That puts it
 * 160 px below the spawn point at fireTimer2 = 0 and again at π·0.725 (about 2.28 s), and at the
 * spawn point itself halfway through. A new leap starts only when Idle hands over to Born, which
 * resets fireTimer2 to 0. The collision box is rewritten per state and frame, and Hurt never
 * removes life.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
    public class Entity_Enemy_Ninja_Slash : Entity_Enemy
    {
        public Entity_Enemy_Ninja_Slash(Point _position, Point _offset,
                                          EntitySet _spriteSet, Bhvr _behavior, FaceDirection _direction,
                                          bool _followCamera, float _waitTime,
                                          int _difficulty, int _life, float _speed, int _damages, int _points, int _bonus,
                                          bool _isInvincible, int _entID)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Type = EntityType.Enemy_Ninja_Slash;
            DefaultType = EntityType.Enemy_Ninja_Slash;
            Offset = _offset;
            zoom = 1.0f;
            OffsetDefault = _offset;
            MyBehavior = _behavior;
            Direction = _direction;
            FollowCamera = _followCamera;

            IsInvincible = _isInvincible;
            CanOutBounds = false;
            WaitTimer = -System.Math.Abs(_waitTime);
            DefaultWaitTime = -System.Math.Abs(_waitTime);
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
            float delta = (float)_gameTime.ElapsedGameTime.TotalSeconds;
            HitTimer -= delta;

            if (IsAlive && GameManager.GetGameState != GameManager.GState.Frozen)
            {
                if (WaitTimer >= 0)
                {
                    // Born: while the animation plays, the body box is used and fireTimer1 is held
                    // at 0. After the animation ends, a 0.2 s pause passes before the attack.
                    if ((animState == AnimState.Born) && (SpriteSet.AnimBorn != null))
                    {
                        spriteEntity.PlayAnimation(SpriteSet.AnimBorn);

                        if (spriteEntity.IsOver)
                        {
                            if (fireTimer1 >= 0.2f)
                                animState = AnimState.Attack;
                            else
                                fireTimer1 += delta;
                        }
                        else
                        {
                            localBoundingRectangle.X = -4;
                            localBoundingRectangle.Y = -18;
                            localBoundingRectangle.Width = 8;
                            localBoundingRectangle.Height = 24;
                            fireTimer1 = 0f;
                        }
                    }
                    else if ((SpriteSet.AnimFire != null) && (animState == AnimState.Attack))
                    {
                        spriteEntity.PlayAnimation(SpriteSet.AnimFire);

                        // Attack runs until its animation ends, then goes to Idle.
                        if (spriteEntity.IsOver)
                            animState = AnimState.Idle;
                        else
                        {
                            // Frames 3 and later return to the 8x24 body box covering Y -18 to 6.
                            if (spriteEntity.FrameIndex >= 3)
                            {
                                localBoundingRectangle.X = -4;
                                localBoundingRectangle.Y = -18;
                                localBoundingRectangle.Width = 8;
                                localBoundingRectangle.Height = 24;
                            }
                            else if (spriteEntity.FrameIndex >= 1)
                            {
                                // Frames 1 and 2 use a 32x16 blade box reaching toward the facing
                                // side: X -28 to 4 facing left, and -4 to 28 otherwise.
                                if (Direction == FaceDirection.Left)
                                {
                                    localBoundingRectangle.X = -28;
                                    localBoundingRectangle.Y = -20;
                                    localBoundingRectangle.Width = 32;
                                    localBoundingRectangle.Height = 16;
                                }
                                else
                                {
                                    localBoundingRectangle.X = -4;
                                    localBoundingRectangle.Y = -20;
                                    localBoundingRectangle.Width = 32;
                                    localBoundingRectangle.Height = 16;
                                }
                            }
                            else if (spriteEntity.FrameIndex == 0)
                            {
                                // The slash sound is played from the update where the attack is
                                // still on frame 0.
                                AudioManager.Play(AudioManager.Sounds.Sound_Player_Slash);
                            }

                            // Held at 0 for the whole attack so Idle's 1.5-second count starts
                            // fresh.
                            fireTimer1 = 0f;
                        }
                    }
                    else if ((SpriteSet.AnimIdle != null) && (animState == AnimState.Idle))
                    {
                        spriteEntity.PlayAnimation(SpriteSet.AnimIdle);

                        // Idle waits for its animation to end, then 1.5 s more, before moving to
                        // Born.
                        if (spriteEntity.IsOver)
                        {
                            if (fireTimer1 >= 1.5f)
                            {
                                animState = AnimState.Born;
                                // Restarts the arc at its lowest point, beginning the next leap.
                                fireTimer2 = 0.0f;
                            }
                            else
                                fireTimer1 += delta;
                        }
                        else
                        {
                            localBoundingRectangle.X = -4;
                            localBoundingRectangle.Y = -18;
                            localBoundingRectangle.Width = 8;
                            localBoundingRectangle.Height = 24;
                            fireTimer1 = 0f;
                        }
                    }

                    // Arc time stops once the phase reaches π, leaving the ninja at rest 160 px
                    // below. Example: fireTimer2 = 0.725·π/2 ≈ 1.14 s gives sin = 1, so Y equals
                    // the spawn Y. The int cast truncates the offset to whole pixels.
                    if (fireTimer2 / 0.725f < MathHelper.Pi)
                        fireTimer2 += delta;

                    Position = new Vector2(PositionDefault.X,
                        PositionDefault.Y + 160 - (int)(160d * Math.Sin(fireTimer2 / 0.725f)));
                }
                else
                {
                    WaitTimer += delta;
                    // Forced to Born so the first state after the wait is Born. That Born reuses
                    // the current arc time and does not reset it, so it starts no leap.
                    animState = AnimState.Born;

                    Position = new Vector2(PositionDefault.X,
                        PositionDefault.Y + 160 - (int)(160d * Math.Sin(fireTimer2 / 0.725f)));
                }
            }
        }

        /// <summary>
        /// Always returns 0 and leaves Life untouched; feedback fires at most once per MaxHitTime.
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
        /// Intentionally empty, so the ninja is never switched inactive from here.
        /// </summary>
        public override void TurnOff()
        {
        }

        public override void Default()
        {
            IsAlive = true;
            Life = DefaultLife;
            // TurnOn marks the entity active and already lived as part of every reset.
            TurnOn();
            fireTimer1 = 0f;
            // Starting at pi on the arc puts the ninja at rest, 160 pixels below spawn, until the
            // first leap.
            fireTimer2 = MathHelper.Pi * 0.725f;
            // Overwritten by the arc formula on the first update, which puts the ninja 160 px
            // lower.
            Position = new Vector2(PositionDefault.X, PositionDefault.Y);
            Type = DefaultType;
            behaviorState = BehaviorState.Zero;
            animState = AnimState.Idle;
            spriteEntity.PlayAnimation(SpriteSet.AnimMove);
            // The configured wait time, counted up from below zero.
            WaitTimer = -Math.Abs(DefaultWaitTime);
        }

        public override void Draw(GameTime _gameTime)
        {
            SpriteEffects effect = (SpriteEffects)Direction;
            Color color = (HitTimer > 0) ? new Color(1.0f, 0.8f, 0.8f) : RenderingManager.ColorHud0;

            // Hidden only once a Die animation has finished. While HitTimer is positive the sprite
            // is tinted pink.
            if ((animState != AnimState.Die) || !spriteEntity.IsOver)
                spriteEntity.Draw(_gameTime, new Vector2(Position.X - Camera.Position.X + SpriteSet.SpriteOffset.X,
                    Position.Y - Camera.Position.Y + SpriteSet.SpriteOffset.Y), new Vector2(zoom), angle, effect, color);
        }
    }
}
