/*
 * Drives one controllable player character in a tile-based platformer. Each Update reads input
 * into movement, jump, crouch and attack flags, advances a set of timers, runs weaponry and
 * physics, then picks an upper-body and a lower-body animation from the resulting state. Physics
 * moves the player one axis at a time through MoveEntity, which resolves overlaps against Level
 * tiles and decides IsOnGround. CheckCanStand, CheckHanging and CheckWallJump probe nearby tiles
 * for headroom, ceiling grips and walls. Most behaviour is coordinated through countdown or
 * count-up timers shared between these methods. Death and level exit set CinematicMode, which
 * stops GetInput reading controls, and end by calling into GameManager.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Linq;
using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
    /// <summary>
    /// Two stacked animated sprites, one for the upper and one for the lower body, are drawn at the
    /// same point, so the upper half can slash while the lower half runs, crouches or jumps.
    /// </summary>
    public class Entity_Player : Entity_Base
    {
        #region Parts

        //Parts of the human body
        protected SpriteAnimated spriteBodyUp;
        protected SpriteAnimation animBodyUpIdle;
        protected SpriteAnimation animBodyUpRun;
        protected SpriteAnimation animBodyUpSlash;
        protected SpriteAnimation animBodyUpHangIdle;
        protected SpriteAnimation animBodyUpHangRun;
        protected SpriteAnimation animBodyUpWallJump;

        protected SpriteAnimated spriteBodyDown;
        protected SpriteAnimation animBodyDownIdle;
        protected SpriteAnimation animBodyDownRun;
        protected SpriteAnimation animBodyDownJump;
        protected SpriteAnimation animBodyDownCrouch;
        protected SpriteAnimation animBodyDownRoll;
        protected SpriteAnimation animBodyDownHangIdle;
        protected SpriteAnimation animBodyDownHangRun;
        protected SpriteAnimation animBodyDownWallJump;
        protected SpriteAnimation animBodyDownDie;
        protected SpriteAnimation animBodyDownExit;
        protected SpriteAnimation animBodyDownEnter;

        /// <summary>
        /// Four sprites playing one single-frame clip; Draw lays them out only while the game state
        /// is Frozen.
        /// </summary>
        protected SpriteAnimated[] spriteFrozenCharges;
        protected SpriteAnimation animFrozenCharge;

        /// <summary>
        /// General-purpose clock. Reset sets it to -1, KilledBy and Exit set it to 0, and Update
        /// adds elapsed seconds. The Exit branch waits for it to reach 0.05 s before accepting a
        /// button press.
        /// </summary>
        protected float timer = 0.0f;

        #endregion

        #region Properties

        public FaceDirection Direction { get; protected set; }
        protected Rectangle localBoundsCrouching;
        protected Rectangle localBoundsRolling;
        protected Rectangle localBoundsDamage;

        // Basic properties
        public bool IsDying
        {
            // True only during the two-second countdown that KilledBy starts; false before death
            // and again once the countdown has run out.
            get { return timerDeath > 0.0f; }
        }

        public bool IsOnGround { get; protected set; }
        public bool CanStand { get; protected set; }
        /// <summary>
        /// True for maxJumpBuffer seconds after A registers, so a press made shortly before landing
        /// can still trigger a jump or roll.
        /// </summary>
        protected bool isBufferedJumping
        {
            get { return (timerJumpBuffer > 0.0f); }
        }
        public bool IsHanging { get; protected set; }
        protected bool IsSlashing
        {
            // attackRates[0] starts at 0, so nothing counts as slashing until the first attack
            // stores the slash clip's length there.
            get { return timerAttackingA < attackRates[0]; }
        }

        #endregion

        #region Bounding Rectangle

        /// <summary>
        /// Rolling takes priority over crouching, and the crouch box applies only on the ground.
        /// Example: Position (100, 50) gives a standing box of (92, 39, 16, 28) and a crouching box
        /// of (92, 49, 16, 18).
        /// </summary>
        public override Rectangle BoundingRectangle
        {
            get
            {
                if (isRolling)
                {
                    int left = (int)Position.X + localBoundsRolling.X;
                    int top = (int)Position.Y + localBoundsRolling.Y;
                    return new Rectangle(left, top, localBoundsRolling.Width, localBoundsRolling.Height);
                }
                else
                {
                    if (IsOnGround && isCrouching)
                    {
                        int left = (int)Position.X + localBoundsCrouching.X;
                        int top = (int)Position.Y + localBoundsCrouching.Y;
                        return new Rectangle(left, top, localBoundsCrouching.Width, localBoundsCrouching.Height);
                    }
                    else
                    {
                        int left = (int)Position.X + localBoundingRectangle.X;
                        int top = (int)Position.Y + localBoundingRectangle.Y;
                        return new Rectangle(left, top, localBoundingRectangle.Width, localBoundingRectangle.Height);
                    }
                }
            }
        }

        /// <summary>
        /// Sword hit box. Its X shifts by 30 times the integer value of Direction, the same value
        /// Draw casts to SpriteEffects. With a value of 0 the 30-wide box spans Position.X to
        /// Position.X + 30; with 1 it spans Position.X - 30 to Position.X. Crouching lowers it 8
        /// pixels and roof running lowers it 12.
        /// </summary>
        public Rectangle BoundingDamage
        {
            get
            {
                if (isCrouching)
                {
                    int left = (int)Position.X + localBoundsDamage.X - (30 * (int)Direction);
                    int top = (int)Position.Y + localBoundsDamage.Y + 8;
                    return new Rectangle(left, top, localBoundsDamage.Width, localBoundsDamage.Height);
                }
                else
                {
                    int left = (int)Position.X + localBoundsDamage.X - (30 * (int)Direction);
                    int top = (int)Position.Y + localBoundsDamage.Y + (isRunningOnRoof ? 12 : 0);
                    return new Rectangle(left, top, localBoundsDamage.Width, localBoundsDamage.Height);
                }

            }
        }

        #endregion

        #region States

        /// <summary>
        /// Player slot. Slot 0 counts deaths for player one and any other value counts them for
        /// player two. The slot is also passed to StartNewLife after death.
        /// </summary>
        protected readonly int index;

        public bool IsAlive;
        protected float timerDeath = 0.0f;
        public int Lives;
        public int Score;

        /// <summary>
        /// Checked on each live frame in Update; when set, the player dies through KilledBy. Reset
        /// clears it.
        /// </summary>
        public bool HasCollision;

        public bool IsInvincible = false;
        protected float timerInvincible = 0.0f;

        /// <summary>
        /// Per-frame displacement in pixels, not a rate. UpdatePhysics rebuilds it every frame from
        /// movement or VelocityForced, and MoveEntity adds it directly to Position.
        /// </summary>
        protected Vector2 Velocity;
        /// <summary>
        /// Nonzero only during a wall jump. It replaces input-driven velocity and blocks horizontal
        /// input in GetInput until Update clears it.
        /// </summary>
        protected Vector2 VelocityForced;

        /// <summary>
        /// Bottom edge of the bounds after the last collision pass. HandleCollisions grounds the
        /// player only on a tile whose top is at or below this value, which lets platforms be
        /// passed from below.
        /// </summary>
        protected float previousBottom;
        /// <summary>
        /// Seconds since the player was last grounded or grabbed a ceiling. Coyote time, the jump
        /// sound and the air animations all compare against it.
        /// </summary>
        protected float timerAir = 0.0f;
        /// <summary>
        /// Example at 60 frames per second: full input gives 250/60 ≈ 4.17 px. Ground drag
        /// multiplies that by 48/60 = 0.8, giving about 3.33, and the clamp caps it at 2 px per
        /// frame. In the air, 40/60 gives about 2.78, which is also capped at 2.
        /// </summary>
        protected const float MoveAcceleration = 250.0f;
        protected const float MaxRunSpeed = 2.0f;
        protected const float MaxHangSpeed = 1.0f;
        protected const float GroundDragFactor = 48.0f;
        protected const float AirDragFactor = 40.0f;

        /// <summary>
        /// DoJump sets vertical velocity to JumpLaunchVelocity × (1 − (t/0.4)^0.14) for jump time
        /// t. That is about −9 px at t = 1/60 s, about −2.3 px at t = 0.2 s, and 0 at 0.4 s, the
        /// apex.
        /// </summary>
        protected const float timerMaxJump = 0.4f;
        protected const float JumpLaunchVelocity = -25.0f; //25
        protected const float GravityAcceleration = 160.0f; //160 was
        protected const float MaxFallSpeed = 3.0f; //3
        protected const float JumpControlPower = 0.14f;
        /// <summary>
        /// Initial buffer length only. Update overwrites it with MaxWallJumpOverride (0.125 s) on
        /// every active frame, so 0.05 s applies only before the first one.
        /// </summary>
        protected float maxJumpBuffer = 0.05f;
        /// <summary>
        /// Coyote time: a fresh jump can still start this long after leaving the ground.
        /// </summary>
        protected const float timerMaxAir = 0.1125f;

        protected const float MaxWallJumpOverride = 0.125f;
        /// <summary>
        /// Wall-jump clock. CheckWallJump sets it to −0.25 s. From −0.25 to 0 the player is held in
        /// place; from 0 to 0.125 the forced velocity pushes away from the wall. At 0.125 or above,
        /// Update clears VelocityForced and a new wall jump may start.
        /// </summary>
        protected float timerWallJumping = 0.0f;

        protected Vector2 movement;
        public bool CinematicMode = false;
        /// <summary>
        /// Drawing offset added to Position. During death its Y grows each frame, so the sprite
        /// falls away from where the player died.
        /// </summary>
        protected Vector2 cinematicOffset;

        protected float timerJumpBuffer = 0.0f;
        protected bool isJumping = false;
        protected bool wasJumping = false;
        /// <summary>
        /// Seconds into the current jump; zero means no jump is in progress. CheckHanging also
        /// zeroes it on a grab.
        /// </summary>
        protected float timerJump = 0.0f;
        protected bool isRunningOnRoof = false;

        protected bool isCrouching = false;
        protected bool isRolling = false;
        protected float timerRolling = 0.0f;
        protected const float MaxRollingTime = 0.4f;

        /// <summary>
        /// While positive, CheckHanging will not grab a ceiling. Dropping from a hang sets it to
        /// 0.125 s, and DoJump sets float.Epsilon to skip exactly one check.
        /// </summary>
        protected float timerHanging = 0.0f;

        public bool IsAttackingA = false;
        protected bool wasAttackingA = false;
        protected float timerAttackingA = 0.0f;

        protected float[] attackRates;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new player.
        /// </summary>
        public Entity_Player(int _index, Point _position)
        {
            index = _index;

            // All three collision boxes end at Position.Y + 17 (−11 + 28, −1 + 18, 1 + 16).
            // Switching between them moves only the top edge, and the feet stay put.
            localBoundingRectangle = new Rectangle(-8, -11, 16, 28);
            localBoundsCrouching = new Rectangle(-8, -1, 16, 18);
            localBoundsRolling = new Rectangle(-8, 1, 16, 16);
            localBoundsDamage = new Rectangle(0, -14, 30, 20);

            // One slot holding the slash duration; it stays 0 until the first attack.
            attackRates = new float[1];

            // The one-argument Reset leaves the player inactive, facing right, with zero Lives and
            // Score.
            Reset(_position);
            //Load Sprites
            SetColor();
        }

        /// <summary>
        /// Sets the Sprites for variable color based on player
        /// </summary>
        public void SetColor()
        {
            // Frame times are fractions of a second: 0.1667 is 1/6, 0.0833 is 1/12 and 0.0417 is
            // 1/24.
            animBodyUpIdle = new SpriteAnimation("playerBodyUpIdle", false, 0.16666666666667f, new String[]
            {
                "Up Stance 1"
            });

            animBodyUpRun = new SpriteAnimation("playerBodyUpRun", false, 0.04166666666667f, new String[]
            {
                "Up Run 1"
            });

            // Five frames with the last one repeated, so the final pose holds for two frame times.
            // UpdateWeaponry stores this clip's TotalLength as the slash duration and deals damage
            // only while FrameIndex is at most 3.
            animBodyUpSlash = new SpriteAnimation("playerBodyUpSlash", false, 0.08333333333333f, new String[]
            {
                "Up Slash 1",
                "Up Slash 2",
                "Up Slash 3",
                "Up Slash 4",
                "Up Slash 4"
            });
            
            animBodyUpHangIdle = new SpriteAnimation("playerBodyUpHangIdle", false, 0.16666666666667f, new String[]
            {
                "Up Hang 1"
            });

            animBodyUpHangRun = new SpriteAnimation("playerBodyUpHangRun", true, 0.16666666666667f, new String[]
            {
                "Up Hang 2",
                "Up Hang 3",
                "Up Hang 2",
                "Up Hang 1"
            });

            animBodyUpWallJump = new SpriteAnimation("playerBodyUpWallJump", false, 0.16666666666667f, new String[]
            {
                "Up Walljump 1"
            });

            animBodyDownIdle = new SpriteAnimation("playerBodyDownIdle", false, 0.04166666666667f, new String[]
            {
                "Down Stance 1"
            });

            animBodyDownRun = new SpriteAnimation("playerBodyDownRun", true, 0.08333333333333f, new String[]
            {
                "Down Run 1",
                "Down Run 2",
                "Down Run 3",
                "Down Run 4"
            });

            animBodyDownJump = new SpriteAnimation("playerBodyDownJump", false, 0.04166666666667f, new String[]
            {
                "Down Jump 1"
            });

            animBodyDownCrouch = new SpriteAnimation("playerBodyDownCrouch", false, 0.04166666666667f, new String[]
            {
                "Down Crouch 1"
            });

            animBodyDownRoll = new SpriteAnimation("playerBodyDownRoll", true, 0.08333333333333f, new String[]
            {
                "Down Roll 1",
                "Down Roll 2",
                "Down Roll 3",
                "Down Roll 4"
            });

            animBodyDownHangIdle = new SpriteAnimation("playerBodyDownHangIdle", false, 0.04166666666667f, new String[]
            {
                "Down Hang 1"
            });

            animBodyDownHangRun = new SpriteAnimation("playerBodyDownHangRun", true, 0.16666666666667f, new String[]
            {
                "Down Hang 2",
                "Down Hang 3",
                "Down Hang 2",
                "Down Hang 1"
            });

            animBodyDownWallJump = new SpriteAnimation("playerBodyDownWallJump", false, 0.16666666666667f, new String[]
            {
                "Down Walljump 1"
            });
            // Alternates its two frames every 1/12 s during the death sequence.
            animBodyDownDie = new SpriteAnimation("playerBodyDownDie", true, 0.08333333333333f, new String[]
            {
                "Down Die 1",
                "empty"
            });
            animBodyDownExit = new SpriteAnimation("playerBodyDownExit", false, 0.125f, new String[]
            {
                "Down Exit 1",
                "Down Exit 2",
                "Down Exit 3",
                "Down Exit 4",
                "empty"

            });
            // Three copies of one frame at 0.5 s each hold the entry pose; Update replays it while
            // the game is Frozen.
            animBodyDownEnter = new SpriteAnimation("playerBodyDownEnter", false, 0.5f, new String[]
            {
                "Down Enter 1",
                "Down Enter 1",
                "Down Enter 1"
            });

            spriteBodyUp.PlayAnimation(animBodyUpIdle, RenderingManager.GameSheets[0]);
            spriteBodyDown.PlayAnimation(animBodyDownIdle, RenderingManager.GameSheets[0]);

            animFrozenCharge = new SpriteAnimation("playerFrozenCharge", false, 0.5f, new String[] { "FrozenCharge" });
            // Four charge sprites share one clip; Draw positions them only in the Frozen state.
            spriteFrozenCharges = new SpriteAnimated[4];
            for (int i = 0; i < spriteFrozenCharges.Length; i++)
            {
                spriteFrozenCharges[i].PlayAnimation(animFrozenCharge, RenderingManager.GameSheets[0]);
            }
        }

        /// <summary>
        /// Resets the player to life.
        /// </summary>
        public void Reset(Point _position, FaceDirection _direction, bool _newLife)
        {
            // The clock starts below zero; Exit and KilledBy later restart it at 0.
            timer = -1.0f;

            timerInvincible = 0.0f;
            IsInvincible = false;

            // Set past any slash length, so IsSlashing is false after respawn.
            timerAttackingA = 10.0f;

            // With the collision box bottom at Position.Y + 17, the feet start at _position.Y + 7.
            Position = new Vector2(_position.X, _position.Y-10);
            Direction = _direction;
            Velocity = Vector2.Zero;
            VelocityForced = Vector2.Zero;
            IsAlive = true;
            HasCollision = false;

            // A false _newLife is a full reset: inactive, with zero Lives and Score. While
            // inactive, Update returns right after reading input and Draw draws nothing.
            if(_newLife == false)
            {
                IsActive = false;
                Lives = 0;
                Score = 0;
            }
            else
            {
                IsActive = true;
            }

            animState = AnimState.Enter;

            // Level 0 starts with input locked by CinematicMode; every other level starts with it
            // off.
            if (GameManager.LevelIndex == 0)
            {
                CinematicMode = true;
            }
            else
            {
                CinematicMode = false;
            }
            cinematicOffset = new Vector2(0.0f, 0.0f);

            spriteBodyUp.PlayAnimation(animBodyUpIdle, RenderingManager.GameSheets[0]);
            spriteBodyDown.PlayAnimation(animBodyDownIdle, RenderingManager.GameSheets[0]);
            // After the idle clips, which set the sheet, so the body enters with the Enter state.
            spriteBodyDown.PlayAnimation(animBodyDownEnter);

            // The birth sound is skipped while the game sits in the PressStart state.
            if (GameManager.GetGameState != GameManager.GState.PressStart)
            {
                AudioManager.Play(AudioManager.Sounds.Sound_Player_Born);
            }

        }

        public void Reset(Point _position)
        {
            Reset(_position, FaceDirection.Right, false);
        }

        public void SetDifficulty()
        {
            Lives = 0;
        }


        #endregion

        #region Update

        /// <summary>
        /// Updates the player's state and animation.
        /// </summary>
        public override void Update(GameTime _gameTime)
        {
            float elapsed = (float)(_gameTime.ElapsedGameTime.TotalSeconds);

            timer += elapsed;

            // These three run even when the player is inactive. The headroom and grip checks use
            // bounds shaped by last frame's crouch and roll flags, and input is then read against
            // their results.
            CheckCanStand();
            CheckHanging();
            GetInput();

            // Inactive players stop here, so no timers, physics or animation advance.
            if (!IsActive)
                return;

            #region Invincible

            // Recomputed each frame from timerInvincible, so setting IsInvincible alone has no
            // lasting effect. The flag stays true through the frame in which the timer crosses
            // zero.
            IsInvincible = false;
            if (timerInvincible > 0.0f)
            {
                IsInvincible = true;
                timerInvincible -= elapsed;
            }

            #endregion

            #region Timers

            if (timerJumpBuffer >= 0.0f)
            {
                timerJumpBuffer -= elapsed;
            }

            // Overwritten every active frame, so any press from here on buffers for 0.125 s.
            maxJumpBuffer = MaxWallJumpOverride;

            isRunningOnRoof = false;
            // Moving faster than 0.2 px per frame while jumping, with a blocked tile above, counts
            // as running along the roof. Draw then flips the sprite vertically and lowers it 5 px.
            if (Math.Abs(Velocity.X) > 0.2f && isJumping && !CanStand)
            {
                isRunningOnRoof = true;
            }

            isRolling = false;
            if (timerRolling > 0.0f)
            {
                // Exact equality holds only on the frame GetInput has just set timerRolling to
                // MaxRollingTime, so the roll sound plays once per roll.
                if (timerRolling == MaxRollingTime)
                {
                    AudioManager.Play(AudioManager.Sounds.Sound_Player_Roll);
                }
                isRolling = true;
                timerRolling -= elapsed;

                // A roll carries the player forward in the facing direction; GetInput ignores left
                // and right while rolling.
                if (Direction == FaceDirection.Left)
                {
                    movement.X = -1.0f;
                }
                else
                {
                    movement.X = 1.0f;
                }

                // If the roll would end under a low ceiling, the decrement is undone. The roll
                // then continues until CheckCanStand finds headroom.
                if (timerRolling <= 0.0f && !CanStand)
                {
                    timerRolling += elapsed;
                }
            }

            if (timerHanging > 0.0f)
            {
                timerHanging -= elapsed;
            }

            // Counts the wall-jump clock up. The jump sound plays on the frame the clock crosses
            // from negative to zero or above, when the hold phase ends and the push begins. Once
            // the clock reaches 0.125 s, the forced push is cleared.
            if (timerWallJumping < MaxWallJumpOverride)
            {
                if (timerWallJumping < 0.0f && timerWallJumping + elapsed >= 0.0f)
                {
                    AudioManager.Play(AudioManager.Sounds.Sound_Player_Jump);
                }
                timerWallJumping += elapsed;
            }
            else
            {
                VelocityForced = Vector2.Zero;
            }

            #endregion

            // Weaponry runs before physics, so the damage box uses the position from before this
            // frame's movement.
            UpdateWeaponry(_gameTime);
            UpdatePhysics(_gameTime);

            #region Animation

            if (IsAlive)
            {
                // A collision flag kills the player and skips animation selection for this frame.
                if (HasCollision)
                {
                    KilledBy(false);

                    return;
                }

                // While the game is Frozen, the entry clip keeps replaying. The player switches to
                // the Jump state once hanging, or once the clip has finished while airborne. Any
                // other game state moves straight to Idle.
                if (animState == AnimState.Enter)
                {
                    if (GameManager.GetGameState == GameManager.GState.Frozen)
                    {
                        if (IsHanging || (spriteBodyDown.IsOver && !IsOnGround))
                            animState = AnimState.Jump;
                        else
                            spriteBodyDown.PlayAnimation(animBodyDownEnter);
                    }

                    else
                        animState = AnimState.Idle;

                }

                else if (animState == AnimState.Exit)
                {
                    // Leaving needs the exit clip finished, at least 0.05 s since Exit reset the
                    // clock, and an A press. Training returns to level select; any other state
                    // loads the next level.
                    if (InputManager.IsAnyPressingA(false) && spriteBodyDown.IsOver && timer >= 0.05f)
                    {
                        if (GameManager.GetGameState == GameManager.GState.GameTraining)
                        {
                            GameManager.SetGameState = GameManager.GState.LevelSelect;
                        }
                        else
                        {
                            GameManager.LoadNextLevel();
                        }
                    }
                }

                else if (timerAir > MaxWallJumpOverride && !isRolling)
                {
                    // Airborne for more than 0.125 s and not rolling: the wall-jump pose while its
                    // clock is negative, the run pose while roof running, otherwise the jump pose.
                    // Shorter airtime keeps the ground animations.
                    if (timerWallJumping < 0.0f)
                    {
                        spriteBodyUp.PlayAnimation(animBodyUpWallJump);
                        spriteBodyDown.PlayAnimation(animBodyDownWallJump);
                    }
                    else if (Math.Abs(Velocity.X) > 0.2f && isJumping && !CanStand)
                    {
                        if (!IsSlashing)
                            spriteBodyUp.PlayAnimation(animBodyUpRun);
                        spriteBodyDown.PlayAnimation(animBodyDownRun);
                    }
                    else
                    {
                        animState = AnimState.Jump;

                        if (!IsSlashing)
                            spriteBodyUp.PlayAnimation(animBodyUpRun);
                        spriteBodyDown.PlayAnimation(animBodyDownJump);
                    }
                }

                else if (isCrouching && !isRolling)
                {
                    // isCrouching is only set on the ground in GetInput, and UpdatePhysics zeroes
                    // movement then, so this pose outranks the direction branches.
                    animState = AnimState.Crouch;

                    if (!IsSlashing)
                        spriteBodyUp.PlayAnimation(animBodyUpRun);
                    spriteBodyDown.PlayAnimation(animBodyDownCrouch);
                }

                else if (movement.X < -0.5f)
                {
                    // Facing follows movement here as well, so roll and briefing movement turn the
                    // player just as input does.
                    Direction = FaceDirection.Left;

                    if (isRolling)
                    {
                        animState = AnimState.Roll;

                        // Draw skips the upper body while rolling, so this clip is not shown.
                        spriteBodyUp.PlayAnimation(animBodyUpRun);
                        spriteBodyDown.PlayAnimation(animBodyDownRoll);
                    }
                    else if (IsHanging)
                    {
                        animState = AnimState.Hang;

                        spriteBodyUp.PlayAnimation(animBodyUpHangRun);
                        spriteBodyDown.PlayAnimation(animBodyDownHangRun);
                    }
                    else
                    {
                        animState = AnimState.Run;

                        if (!IsSlashing)
                            spriteBodyUp.PlayAnimation(animBodyUpRun);
                        spriteBodyDown.PlayAnimation(animBodyDownRun);
                    }
                }

                else if (movement.X > 0.5f)
                {
                    Direction = FaceDirection.Right;

                    if (isRolling)
                    {
                        animState = AnimState.Roll;

                        spriteBodyUp.PlayAnimation(animBodyUpRun);
                        spriteBodyDown.PlayAnimation(animBodyDownRoll);
                    }
                    else if (IsHanging)
                    {
                        animState = AnimState.Hang;

                        spriteBodyUp.PlayAnimation(animBodyUpHangRun);
                        spriteBodyDown.PlayAnimation(animBodyDownHangRun);
                    }
                    else
                    {
                        animState = AnimState.Run;

                        if (!IsSlashing)
                            spriteBodyUp.PlayAnimation(animBodyUpRun);
                        spriteBodyDown.PlayAnimation(animBodyDownRun);
                    }
                }

                else if (IsHanging)
                {
                    animState = AnimState.Hang;

                    spriteBodyUp.PlayAnimation(animBodyUpHangIdle);
                    spriteBodyDown.PlayAnimation(animBodyDownHangIdle);
                }

                else
                {
                    animState = AnimState.Idle;

                    if (!IsSlashing)
                        spriteBodyUp.PlayAnimation(animBodyUpIdle);
                    spriteBodyDown.PlayAnimation(animBodyDownIdle);
                }

                // Applied last, so an active slash overrides whichever upper-body clip was chosen
                // above.
                if (IsSlashing)
                    spriteBodyUp.PlayAnimation(animBodyUpSlash);
            }
            else if (timerDeath > 0.0f)
            {
                // Counts down the 2 s that KilledBy set.
                timerDeath -= elapsed;

                // The Y offset grows by itself times 1.15 × elapsed plus 60 × elapsed, so the fall
                // accelerates. At 60 fps it goes 0, 1, about 2.02, about 3.06 pixels.
                cinematicOffset = new Vector2(cinematicOffset.X, cinematicOffset.Y + (cinematicOffset.Y * elapsed * 1.15f) + 60.0f * elapsed);
            }
            else
            {
                // Once the countdown is spent, the level is asked to start a new life for this
                // slot.
                GameManager.Level.StartNewLife(index, false);
            }
            #endregion

            // HandleCollisions resets timerAir to 0 on landing, and CheckHanging resets it on a
            // grab.
            if (!IsOnGround)
                timerAir += elapsed;
        }

        protected void GetInput()
        {
            // Per-frame intent is cleared first, so these flags reflect only this frame's buttons.
            // Ongoing actions such as rolling are kept in timers instead.
            movement = Vector2.Zero;
            isJumping = false;
            isCrouching = false;
            IsAttackingA = false;

            if (CinematicMode == false && GameManager.GetGameState != GameManager.GState.Frozen)
            {
                // Steering is locked during a roll and while a wall-jump push is active. Holding
                // both directions cancels to zero movement and leaves the player facing right,
                // because the right check runs last.
                if (isRolling == false && VelocityForced == Vector2.Zero)
                {
                    if (InputManager.IsAnyPressingLeft(true))
                    {
                        movement.X--;
                        Direction = FaceDirection.Left;
                    }

                    if (InputManager.IsAnyPressingRight(true))
                    {
                        movement.X++;
                        Direction = FaceDirection.Right;
                    }
                }

                if (InputManager.IsAnyPressingDown(true) && IsOnGround)
                    isCrouching = true;

                if (InputManager.IsAnyPressingA(false))
                {
                    // A press starts the buffer. The branches below read it through
                    // isBufferedJumping, so the press keeps counting on later frames while the
                    // buffer lasts.
                    timerJumpBuffer = maxJumpBuffer;
                }

                // Jump while crouched on the ground starts a 0.4 s roll instead of a jump.
                if (isBufferedJumping && IsOnGround && isCrouching && !isRolling)
                {
                    timerRolling = MaxRollingTime;
                }

                else if (IsHanging && isBufferedJumping && InputManager.IsAnyPressingDown(true))
                {
                    // Down plus jump while hanging drops the player. A timerHanging of 0.125 s
                    // keeps CheckHanging from re-grabbing, and wasJumping = true makes DoJump's
                    // start condition fail, so there is no upward launch.
                    timerHanging = 0.125f;

                    isJumping = true;
                    wasJumping = true;
                    timerJump = 0.0f;

                    AudioManager.Play(AudioManager.Sounds.Sound_Player_Jump);
                }

                else if (isBufferedJumping && !isCrouching && (!isRolling || CanStand) && !wasJumping && (timerHanging <= 0.0f || timerJump > 0.1f))
                {
                    // A normal jump needs the buffer, no crouch, and either no roll or headroom to
                    // stand. It also needs the button released since the last jump, and either no
                    // hang cooldown or a jump already more than 0.1 s old. Starting the jump ends
                    // any roll.
                    timerRolling = 0.0f;

                    isJumping = true;

                    // The sound plays only within 0.125 s of airtime. Later presses are wall-jump
                    // attempts, whose sound Update plays when the hold phase ends.
                    if (timerAir <= MaxWallJumpOverride) AudioManager.Play(AudioManager.Sounds.Sound_Player_Jump);
                }

                else if (InputManager.IsAnyPressingA(true) && !isCrouching && timerJump > 0.0f)
                {
                    // Holding A keeps isJumping set while a jump is under way, so DoJump keeps
                    // lifting the player. Releasing early resets timerJump and cuts the jump
                    // short.
                    isJumping = true;
                }

                // Attacks are refused while hanging or rolling; UpdateWeaponry reacts only to the
                // frame the button first goes down.
                if (InputManager.IsAnyPressingX(true) && !IsHanging && !isRolling)
                {
                    IsAttackingA = true;
                }
            }
            else
            {
                // In cinematic or frozen states the controls are ignored. During the briefing the
                // player walks right for the first 1.15 s of level time.
                if (GameManager.GetGameState == GameManager.GState.Briefing)
                {
                    if (GameManager.Level.TimeLapsed.TotalSeconds <= 1.15f)
                    {
                        movement.X ++;
                        Direction = FaceDirection.Right;
                    }
                }
            }
        }

        public void UpdatePhysics(GameTime _gameTime)
        {
            float elapsed = (float)(_gameTime.ElapsedGameTime.TotalSeconds);

            Vector2 previousPos = Position;

            // Crouching on the ground stands still; a roll keeps its forced movement.
            if (isCrouching && !isRolling && IsOnGround)
            {
                movement = Vector2.Zero;
            }

            // During a wall jump the forced vector replaces input, but only once the clock reaches
            // zero. While the clock is negative, Velocity is not rebuilt here.
            if (VelocityForced != Vector2.Zero)
            {
                if (timerWallJumping >= 0.0f)
                    Velocity = Vector2.Multiply(VelocityForced, MoveAcceleration * elapsed);
            }
            else
            {
                // Velocity is rebuilt, not accumulated. GetInput never sets movement.Y, so
                // vertical speed restarts at 0 every frame.
                Velocity = Vector2.Multiply(movement, MoveAcceleration * elapsed);
            }

            if (IsHanging || timerWallJumping < 0.0f)
            {
                Velocity.Y = 0;
            }
            else
            {
                // Gravity therefore contributes a fixed 160 × elapsed per frame, about 2.67 px at
                // 60 fps, within ±3. A wall-jump push of 4 × 250/60 ≈ 16.7 px is clamped to 3.
                Velocity.Y = MathHelper.Clamp(Velocity.Y + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);
            }

            // While a jump is active, jump velocity replaces the fall value outright and is not
            // clamped. DoJump is skipped during the wall-jump hold phase, so wasJumping does not
            // update then.
            if (timerWallJumping >= 0.0f)
                Velocity.Y = DoJump(Velocity.Y, elapsed);

            if (IsOnGround)
            {
                // Drag scales with frame time: at 60 fps the ground keeps 80% and the air about
                // 67% of this frame's speed.
                Velocity.X *= GroundDragFactor * elapsed;
            }
            else
            {
                Velocity.X *= AirDragFactor * elapsed;
            }
            if (IsHanging)
            {
                // Hanging caps horizontal speed at 0.5 px per frame, half of MaxHangSpeed.
                Velocity.X = MathHelper.Clamp(Velocity.X, -MaxHangSpeed / 2, MaxHangSpeed / 2);
            }
            else
            {
                Velocity.X = MathHelper.Clamp(Velocity.X, -MaxRunSpeed, MaxRunSpeed);
            }


            if (IsAlive)
            {
                // Each axis moves and resolves separately. On the ground the vertical pass runs
                // first, so IsOnGround is refreshed before sliding sideways; in the air the
                // sideways pass runs first. Only the vertical pass may change IsOnGround.
                if (IsOnGround)
                {
                    MoveEntity(Position, new Vector2(0.0f, Velocity.Y), true);
                    MoveEntity(Position, new Vector2(Velocity.X, 0.0f), false);
                }
                else
                {
                    MoveEntity(Position, new Vector2(Velocity.X, 0.0f), false);
                    MoveEntity(Position, new Vector2(0.0f, Velocity.Y), true);
                }
            }

            // An axis whose position did not change, whether blocked or at zero speed, has its
            // velocity zeroed, and GetVelocity then reports 0 for that axis.
            if (Position.X == previousPos.X) Velocity.X = 0;
            if (Position.Y == previousPos.Y) Velocity.Y = 0;
        }

        protected void MoveEntity(Vector2 _position, Vector2 _velocity, bool _defineGround)
        {
            // Both calls in UpdatePhysics pass the current Position, so the second pass builds on
            // the first pass's resolved result.
            Position = Vector2.Add(_position, _velocity);
            HandleCollisions(_defineGround);
        }

        protected float DoJump(float _velocityY, float _elapsed)
        {
            // Returns the vertical velocity to use: the incoming value when not jumping, otherwise
            // the launch curve. It also records wasJumping for next frame's fresh-press check.
            if (isJumping == true && !isRolling)
            {
                // Begin or continue a jump

                if ((!wasJumping && (IsOnGround || timerAir < timerMaxAir || IsHanging || CheckWallJump())) || timerJump > 0.0f)
                {
                    // A jump starts on a fresh press when grounded, within coyote time, hanging or
                    // beside a wall. CheckWallJump runs only if the earlier tests fail, and it
                    // changes position, direction and timers when it succeeds. A jump already in
                    // progress simply keeps counting.
                    timerJump += _elapsed;
                    // Within 0.08 s of airtime, a jump sets timerHanging to the smallest positive
                    // float. This blocks the next CheckHanging once, and Update's decrement then
                    // brings it to zero or below.
                    if (timerAir <= 0.08f)
                    {
                        timerHanging = float.Epsilon;
                    }
                }

                if (0.0f < timerJump && timerJump <= timerMaxJump)
                {
                    // A power below 1 makes the curve steep: most of the lift comes in the first
                    // frames, and it flattens to 0 at timerMaxJump.
                    _velocityY = JumpLaunchVelocity * (1.0f - (float)Math.Pow(timerJump / timerMaxJump, JumpControlPower));
                }
                else
                {
                    // Reached the apex of the jump
                    timerJump = 0.0f;
                }
            }
            else
            {
                // Stop a jump so we can jump again
                timerJump = 0.0f;
            }

            wasJumping = isJumping;
            return _velocityY;
        }

        protected void HandleCollisions(bool _defineGround)
        {
            // Computes the tile range covered by the bounds: floor on the near edges, ceiling
            // minus one on the far edges. A far edge lying exactly on a tile boundary, such as
            // Right = 2 × Tile.Width, gives tile 1, not tile 2.
            Rectangle bounds = BoundingRectangle;
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

            // Only the vertical pass clears ground contact; it is set again below if a tile is
            // landed on.
            if (_defineGround) IsOnGround = false;

            for (int y = topTile; y <= bottomTile; y++)
            {
                for (int x = leftTile; x <= rightTile; x++)
                {
                    // Hangable tiles never block here; CheckHanging looks at them separately.
                    TileCollision collision = Level.GetCollision(x, y);

                    // skip if empty
                    if (collision == TileCollision.Passable || collision == TileCollision.Hangable)
                        continue;

                    Rectangle tileBounds = Level.GetBounds(x, y);
                    Vector2 depth = RectangleExtensions.GetIntersectionDepth(bounds, tileBounds);

                    if (depth != Vector2.Zero)
                    {
                        float absDepthX = Math.Abs(depth.X);
                        float absDepthY = Math.Abs(depth.Y);

                        if (collision == TileCollision.Hurt)
                        {

                            // A hazard overlap is ignored when it is only a shallow touch: on the
                            // bottom row with depth.Y above −4, or on the top row with depth.Y
                            // below 4. Anything deeper kills unless the player is invincible.
                            if (!(y == bottomTile && depth.Y > -4) && !(y == topTile && depth.Y < +4))
                            {
                                KilledBy(false);
                            }
                        }

                        else if (absDepthY < absDepthX || collision == TileCollision.Platform)
                        {
                            // Ignore platforms, unless we are on the ground.
                            if ((previousBottom <= tileBounds.Top) && _defineGround)
                            {
                                // Landing needs the previous bottom at or above the tile's top, so
                                // rising through a platform from below never grounds the player.
                                IsOnGround = true;
                                timerAir = 0.0f;
                            }

                            // Platforms push back only once the player is grounded on them;
                            // impassable tiles always push out along Y.
                            if (collision == TileCollision.Impassable || IsOnGround)
                            {
                                // Resolve the collision along the Y axis.
                                Position = new Vector2(Position.X, Position.Y + depth.Y);

                                // Perform further collisions with the new bounds.
                                bounds = BoundingRectangle;
                            }
                        }
                        else if (collision == TileCollision.Impassable && !_defineGround)
                        {
                            // Resolve the collision along the X axis.
                            Position = new Vector2(Position.X + depth.X, Position.Y); //possible off level
                            // Perform further collisions with the new bounds.
                            bounds = BoundingRectangle;
                        }
                    }
                }
            }

            // Stored for the next pass's landing test.
            previousBottom = bounds.Bottom;
        }

        protected bool CheckCanStand()
        {
            // Looks at the tile row one above the row holding the current top edge; any impassable
            // or hurting tile there means no headroom. Because this runs before GetInput, the
            // bounds are the crouch or roll box whenever that was active last frame.
            Rectangle bounds = BoundingRectangle;
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int up = (int)Math.Floor((float)bounds.Top / Tile.Height) - 1;

            for (int x = leftTile; x <= rightTile; x++)
            {
                TileCollision collision = Level.GetCollision(x, up);
                if (collision == TileCollision.Impassable || collision == TileCollision.Hurt)
                {
                    CanStand = false;
                    return false;
                }
            }

            CanStand = true;
            return true;
        }

        protected void CheckHanging()
        {
            // Only airborne players can grab; when grounded, IsHanging keeps its previous value.
            if (IsOnGround) return;

            Rectangle bounds = BoundingRectangle;
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int up = (int)Math.Floor((float)bounds.Top / Tile.Height);

            for (int x = leftTile; x <= rightTile; x++)
            {
                // Grabs on the first hangable tile in the row holding the top edge, unless
                // timerHanging is still positive.
                if (Level.GetCollision(x, up) == TileCollision.Hangable && timerHanging <= 0.0f)
                {
                    IsHanging = true;
                    timerAir = 0.0f;
                    timerJump = 0.0f;
                    // Snaps Position.Y to one pixel above the bottom of the hangable row: with up
                    // = 3 this is 4 × Tile.Height − 1.
                    Position.Y = (up * Tile.Height + Tile.Height) - 1;
                    return;
                }
            }

            IsHanging = false;
        }

        protected bool CheckWallJump()
        {
            // Refuses on the ground, and while a previous wall jump's clock is still below 0.125
            // s.
            if (IsOnGround || timerWallJumping < MaxWallJumpOverride) return false;

            Rectangle bounds = BoundingRectangle;
            // Columns reach half a tile beyond each side of the body. Rows run from one tile above
            // the body centre up to, but not including, the row at ceil(centerY / Tile.Height).
            // With centerY = 2.5 × Tile.Height that is rows 1 and 2; with centerY exactly 2 ×
            // Tile.Height it is just row 1.
            int leftTile = (int)Math.Floor((float)(bounds.Left - Tile.Width / 2) / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)(bounds.Right + Tile.Width / 2) / Tile.Width)) - 1;
            int bottomTile = (int)Math.Floor((float)((bounds.Center.ToVector2().Y - (Tile.Height)) / Tile.Height));


            for (int y = bottomTile; y < (int)Math.Ceiling(((float)bounds.Center.ToVector2().Y / Tile.Height)); y++)
            {
                for (int x = leftTile; x <= rightTile; x++)
                {
                    if (Level.GetCollision(x, y) == TileCollision.Impassable)
                    {
                        // A wall left of Position pushes the player right with VelocityForced of
                        // (3, 4), later scaled by MoveAcceleration × elapsed. The player then
                        // faces right and the body snaps to the middle of the column after
                        // leftTile.
                        if ((x * Tile.Width) < Position.X)
                        {
                            Direction = FaceDirection.Right;
                            VelocityForced = new Vector2(MaxRunSpeed + 1, 4.0f);
                            Position = new Vector2((leftTile + 1) * Tile.Width + Tile.Width / 2, Position.Y);
                        }
                        else if ((x * Tile.Width) > Position.X)
                        {
                            Direction = FaceDirection.Left;
                            VelocityForced = new Vector2(-(MaxRunSpeed + 1), 4.0f);
                            Position = new Vector2((rightTile - 1) * Tile.Width + Tile.Width / 2, Position.Y);
                        }

                        // −0.25 s gives the hold phase followed by the push phase, both tracked in
                        // Update.
                        timerWallJumping = -2 * MaxWallJumpOverride;
                        Velocity = Vector2.Zero;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Attacmodes if player hit button for attack
        /// </summary>
        protected override void UpdateWeaponry(GameTime _gameTime)
        {
            if (IsAlive)
            {
                // A new slash needs a fresh press and no slash already running; its duration is
                // the slash clip's full length. The starting frame deals no damage, because the
                // damage branch is an else.
                if (IsAttackingA && !wasAttackingA && !IsSlashing)
                {
                    attackRates[0] = animBodyUpSlash.TotalLength;
                    Logger.log(Log_Type.INFO, "Player attack");
                    AudioManager.Play(AudioManager.Sounds.Sound_Player_Slash);
                    timerAttackingA = 0;
                }

                else if (IsSlashing && spriteBodyUp.FrameIndex <= 3)
                {
                    // Every frame in the damage window checks all arrows and all level entities.
                    // An overlapping entity is hurt by 100 on each such frame, not once per slash.
                    for (int i = 0; i < GameManager.Bullets.Length; i++)
                    {
                        if (GameManager.Bullets[i].IsAlive && GameManager.Bullets[i].GetBulletType() == BulletType.Arrow)
                        {
                            if (BoundingDamage.Intersects(GameManager.Bullets[i].GetWorldBoundingBox()))
                            {
                                GameManager.KillBullet(i);
                                AudioManager.Play(AudioManager.Sounds.Sound_Kunai);
                            }
                        }
                    }
                    for (int i = 0; i < GameManager.Level.Entities.Count; i++)
                    {
                        if (GameManager.Level.Entities[i].BoundingRectangle.Intersects(BoundingDamage))
                            GameManager.Level.Entities[i].Hurt(100);
                    }
                    Logger.log(Log_Type.INFO, "Player dps");
                }

            }

            // The timer runs even while the player is dead, so IsSlashing always ends on schedule.
            timerAttackingA += (float)_gameTime.ElapsedGameTime.TotalSeconds;
            wasAttackingA = IsAttackingA;

        }

        public void KilledBy(bool _killedByEnemy)
        {
            // Invincible players ignore the kill entirely, including during the 10 s window that
            // Exit grants.
            if (IsInvincible == false)
            {
                IsAlive = false;
                // Death lasts 2 s. Update counts it down while CinematicMode blocks input, then
                // asks the level for a new life.
                timerDeath = 2.0f;

                CinematicMode = true;
                cinematicOffset = new Vector2(0.0f, 0.0f);

                animState = AnimState.Die;
                spriteBodyDown.PlayAnimation(animBodyDownDie);

                timer = 0.0f;

                AudioManager.Play(AudioManager.Sounds.Sound_Player_Die);

                // Slot 0 adds to the player-one death count; any other slot adds to player two's.
                if (index == 0)
                {
                    GameManager.countP1Deaths++;
                }
                else
                {
                    GameManager.countP2Deaths++;
                }

                Camera.Shake(2, 0.75f);
            }
        }

        public void Exit(Point _pos)
        {
            // Runs once per exit; repeated calls while already exiting do nothing.
            if (animState != AnimState.Exit)
            {
                Position = _pos.ToVector2();
                CinematicMode = true;
                animState = AnimState.Exit;
                spriteBodyDown.PlayAnimation(animBodyDownExit);

                timer = 0.0f;
                // Clearing the roll stops Update from pushing the player off the exit point.
                timerRolling = 0.0f;
                // Ten seconds of invincibility keep KilledBy from interrupting the exit sequence.
                timerInvincible = 10f;

                AudioManager.Play(AudioManager.Sounds.Sound_Finish);
            }
        }

        public Vector2 GetVelocity()
        {
            return Velocity;
        }

        #endregion

        #region Draw

        public override void Draw(GameTime _gameTime)
        {
            if (!IsActive)
                return;

            // Direction is cast straight to SpriteEffects; roof running adds a vertical flip.
            SpriteEffects effect = (SpriteEffects)Direction;
            if (isRunningOnRoof)
            {
                effect = effect | SpriteEffects.FlipVertically;
            }
            Color color = RenderingManager.ColorHud0;

            int offset;
            // Lowers the sprite 8 px when crouching or rolling on the ground and 5 px when roof
            // running.
            if ((isCrouching || isRolling) && IsOnGround)
            {
                offset = 8;
            }
            else if (IsHanging)
            {
                offset = 0;
            }
            else if (Math.Abs(Velocity.X) > 0.2f && isJumping && !CanStand)
            {
                offset = 5;
            }
            else
            {
                offset = 0;
            }

            if (GameManager.GetGameState == GameManager.GState.Frozen)
            {
                for (int i = 0; i < spriteFrozenCharges.Length; i++)
                {
                    if (i < 2)
                    {
                        float offsetB = 32 * i;
                        // Charges 0 and 1 spread along X by 32 × i times (FrozenTimer −
                        // StateTimer). Charges 2 and 3 spread the same way along Y, so charges 0
                        // and 2 stay on the player.
                        spriteFrozenCharges[i].Draw(_gameTime, new Vector2(Position.X - Camera.Position.X + (cinematicOffset.X) + (offsetB * (GameManager.FrozenTimer - GameManager.StateTimer)), (int)(Position.Y) - Camera.Position.Y + (cinematicOffset.Y) + offset), new Vector2(1.0f), 0, effect, color);
                    }
                    else
                    {
                        float offsetB = 32 * (i - 2);
                        spriteFrozenCharges[i].Draw(_gameTime, new Vector2(Position.X - Camera.Position.X + (cinematicOffset.X), (int)(Position.Y) - Camera.Position.Y + (cinematicOffset.Y) + offset + (offsetB * (GameManager.FrozenTimer - GameManager.StateTimer))), new Vector2(1.0f), 0, effect, color);
                    }
                }
            }

            // The lower body always draws. Position.Y is truncated to whole pixels, but X is not.
            spriteBodyDown.Draw(_gameTime, new Vector2(Position.X - Camera.Position.X + (cinematicOffset.X), (int)(Position.Y) - Camera.Position.Y + (cinematicOffset.Y) + offset), new Vector2(1.0f), 0, effect, color);
            // The upper body is hidden while rolling, dead, entering or exiting.
            if (!isRolling && IsAlive && animState != AnimState.Exit && animState != AnimState.Enter)
                spriteBodyUp.Draw(_gameTime, new Vector2(Position.X - Camera.Position.X + (cinematicOffset.X), (int)(Position.Y) - Camera.Position.Y + (cinematicOffset.Y) + offset), new Vector2(1.0f), 0, effect, color);
        }

        #endregion
    }
}
