/*
 * Path-following wheel enemy whose Hurt never lowers Life. Update counts the negative WaitTimer up
 * to zero while pinning the wheel at its anchor (PositionDefault plus Offset), then plays the born
 * animation if the set has one and hands movement to MoveOnPath. MoveOnPath is a state machine on
 * behaviorState: Zero snaps to the anchor, PathPoints walks Path at Speed pixels per call, and End
 * either loops back through StartOffset after a fresh wait or tracks the player. pathID, velocity
 * and behaviorState carry state between calls, and Default rewinds all of them.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
    public class Entity_Enemy_Wheel : Entity_Enemy
    {
        //*********************************************************//
        public Entity_Enemy_Wheel(Point _position, Point _offset, EntitySet _spriteSet, Bhvr _behavior, FaceDirection _direction, bool _followCamera, float _waitTime, int _difficulty, int _life, float _speed, int _damages, int _points, int _bonus, bool _isInvincible, int _entID)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Type = EntityType.Enemy_Wheel;
            DefaultType = EntityType.Enemy_Wheel;
            Offset = _offset;
            zoom = 1.0f;
            OffsetDefault = _offset;
            MyBehavior = _behavior;
            Direction = _direction;
            FollowCamera = _followCamera;
            // Path points are relative; MoveOnPath adds each one to the anchor PositionDefault
            // plus Offset.
            Path = MyBehavior.PathPoints;
            IsInvincible = true;
            CanOutBounds = false;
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

        //*********************************************************//
        public override void Update(GameTime _gameTime)
        {
            float elapsedTime = (float)_gameTime.ElapsedGameTime.TotalSeconds;
            // Counts down every frame, even when dead or waiting, to gate Hurt's feedback.
            HitTimer -= elapsedTime;

            if (IsAlive == true)
            {
                #region Life and Wake up
                // Death only switches to the die animation and clears IsAlive; until Default runs,
                // later updates skip everything but the HitTimer countdown.
                if (Life <= 0)
                {
                    spriteEntity.PlayAnimation(SpriteSet.AnimDie);
                    animState = AnimState.Die;
                    IsAlive = false;
                    return;
                }
                else if (WaitTimer < 0f || GameManager.GetGameState == GameManager.GState.Frozen)
                {
                    // While waiting or frozen the wheel is held at its anchor; with a wait of 1.5
                    // s the timer starts at -1.5 and, at 60 updates per second, releases after 90
                    // updates.
                    WaitTimer += elapsedTime;
                    Point offset = PointExtension.Add(PositionDefault, Offset);
                    Position = new Vector2(offset.X, offset.Y);
                    return;
                }
                else
                {
                    // WaitTimer is never below zero here because of the branch above, so a wait of
                    // zero goes straight on to the born or move animation.
                    if (SpriteSet.AnimBorn != null)
                    {
                        // Born plays from Idle and stays in Born until the animation reports
                        // IsOver; animState then becomes Move, so the next update takes the move
                        // branch.
                        if ((animState == AnimState.Idle) || (animState == AnimState.Born))
                        {
                            animState = AnimState.Born;
                            spriteEntity.PlayAnimation(SpriteSet.AnimBorn);
                            if (spriteEntity.IsOver)
                            {
                                animState = AnimState.Move;
                            }
                        }
                        else
                        {
                            spriteEntity.PlayAnimation(SpriteSet.AnimMove);
                            animState = AnimState.Move;
                        }
                    }
                    else
                    {
                        spriteEntity.PlayAnimation(SpriteSet.AnimMove);
                        // Coming from idle, the move animation starts at a frame chosen by tile
                        // column, e.g. X = 96 with a tile width of 32 gives frame 3.
                        if ((animState == AnimState.Idle) && (SpriteSet.AnimIdle != null)) { spriteEntity.SetExplicitFrame((int)(Position.X / Tile.Width)); }
                        animState = AnimState.Move;
                    }
                }
                #endregion
                #region FollowCamera
                // Records the camera X at the first moving update so path motion is measured from
                // that scroll point.
                if (FollowCamera && camOffsetOnWake == 0) 
                {
                    camOffsetOnWake = (int)Camera.Position.X; 
                }
                #endregion
                #region Movement
                MoveOnPath(ref pathID, ref Position, ref velocity, PositionDefault);
                // The 0.5 dead zone keeps the current facing for small horizontal velocity;
                // velocity is not updated during End, so facing stays put there.
                if (velocity.X > 0.5f) { Direction = FaceDirection.Right; }
                else if (velocity.X < -0.5f) { Direction = FaceDirection.Left; }
                #endregion
            }
        }
        //*********************************************************//
        protected override void MoveOnPath(ref int _pathID, ref Vector2 _position, ref Vector2 _velocity, Point _defaultPos)
        {
            // Every path target in this call is measured from the anchor PositionDefault plus
            // Offset.
            Point pos = _defaultPos.Add(Offset);
            float _speed = Speed;

            // With FollowCamera the anchor shifts by how far the camera has scrolled since wake,
            // so the path travels with the screen.
            if (FollowCamera) { pos.X += (int)Camera.Position.X - camOffsetOnWake; }

            if (behaviorState == BehaviorState.Zero)
            {
                // The first call after Default only places the wheel on the anchor; path walking
                // starts on the next call.
                _position = new Vector2(pos.X, pos.Y);
                behaviorState = BehaviorState.PathPoints;
                return;
            }
            else if (behaviorState == BehaviorState.StartOffset)
            {

                Point startPosition = pos.Add(Path[_pathID]);
                Vector2 startVector = new Vector2(startPosition.X, startPosition.Y);
                // StartOffset glides from the anchor toward the first point at Speed per call and
                // switches state once within one step, leaving that last gap for PathPoints to
                // close.
                Vector2 direction = startVector - _position;

                if (Vector2.Distance(_position, startVector) > _speed)
                {
                    direction.Normalize();
                    _velocity = direction * _speed;
                    _position += _velocity;
                    return; 
                }
                else
                {
                    behaviorState = BehaviorState.PathPoints;
                    return;
                }
            }
            else if (behaviorState == BehaviorState.PathPoints)
            {
                float movLeft = 0f;
                // A camera-following wheel is carried by this frame's scroll before stepping,
                // matching the anchor shift above.
                if (FollowCamera) { _position.X += Camera.ScrollXFrameValue; }

                // Speed is a distance per call, not scaled by elapsed time; zero or negative Speed
                // leaves the wheel still in this state.
                if (_speed > 0)
                {
                    // Spends the Speed budget across consecutive points: with Speed 4, a point 3
                    // away is reached (movLeft 3, pathID advances) and the next point 10 away gets
                    // the remaining 1.
                    while (movLeft < _speed)
                    {
                        Point pathPosition = pos.Add(Path[_pathID]);
                        Vector2 pathVector = new Vector2(pathPosition.X, pathPosition.Y);
                        Vector2 direction = pathVector - _position;
                        float dist = direction.Length();
                        
                        // Compares against the remaining budget, so a point farther than what is
                        // left is only moved toward this frame.
                        if (dist > _speed - movLeft)
                        {
                            direction.Normalize();
                            _velocity = direction * (_speed - movLeft);
                            _position += _velocity;
                            movLeft += (_speed - movLeft);
                            break;
                        }
                        else
                        {
                            if (_pathID == (Path.Length - 1))
                            {
                                // Reaching the final point snaps onto it and ends the walk even if
                                // budget remains; the zero check avoids normalizing a zero vector.
                                if (direction != Vector2.Zero) { direction.Normalize(); }
                                _velocity = direction * dist;
                                _position += _velocity;
                                movLeft = _speed;
                                behaviorState = BehaviorState.End;
                                break;
                            }
                            else
                            {
                                // Same zero-length guard for coincident points; the index still
                                // advances and movLeft gains nothing.
                                if (dist != 0)
                                {
                                    direction.Normalize();
                                    _velocity = direction * dist;
                                    _position += _velocity;
                                }
                                _pathID = _pathID + 1;
                                movLeft += dist;
                                continue;
                            }
                        }
                    }
                }
            }
            else if (behaviorState == BehaviorState.End)
            {
                // Looping rewinds the path and restores the negative wait, so Update pins the
                // wheel at its anchor until the wait ends, then StartOffset moves it to the first
                // point.
                if (MyBehavior.LoopPath)
                {
                    _pathID = 0;
                    WaitTimer = DefaultWaitTime;
                    behaviorState = BehaviorState.StartOffset;
                    return;
                }
                else
                {
                    if (MyBehavior.FollowPlayerX && animState == AnimState.Move)
                    {
                        // Without looping the wheel may chase the targeted player's X at most
                        // Speed per call; e.g. Speed 3 with the player 10 px to the right moves it
                        // 3 px right.
                        float d = _position.X - GameManager.Players[GameManager.GetTargetPlayer(Position, false)].Position.X;
                        if (d != 0) { _position += new Vector2(MathHelper.Clamp(-d, -_speed, _speed), 0); }
                    }

                    if (MyBehavior.FollowPlayerY && animState == AnimState.Move)
                    {
                        // Same clamped chase on Y, applied after X, so diagonal pursuit can move
                        // up to Speed on each axis.
                        float d = _position.Y - GameManager.Players[GameManager.GetTargetPlayer(Position, false)].Position.Y;
                        if (d != 0) { _position += new Vector2(0, MathHelper.Clamp(-d, -_speed, _speed)); }
                    }
                }
            }
        }
        //*********************************************************//
        public override int Hurt(int _damage)
        {
            // Feedback plays at most once per MaxHitTime window (0.25 s by default); Life is never
            // reduced and 0 is always returned.
            if (HitTimer <= 0f) 
            { 
                HitTimer = MaxHitTime;
                AudioManager.Play(AudioManager.Sounds.Sound_Invincible);
                GameManager.FlashScreen(RenderingManager.ColorHud0 * 0.05f, 0.05f);
            }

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
            // Negated again so the countdown starts below zero whatever DefaultWaitTime holds.
            WaitTimer = -Math.Abs(DefaultWaitTime);
            camOffsetOnWake = 0;
            if (SpriteSet.AnimIdle != null)
            { spriteEntity.PlayAnimation(SpriteSet.AnimIdle); }
            else { spriteEntity.PlayAnimation(SpriteSet.AnimMove); }
            pathID = 0;
            pathLoop = 0;
            angle = 0f; 
            // Rereads the behaviour's path; with pathID and behaviorState rewound, a reset wheel
            // replays from the first point.
            Path = MyBehavior.PathPoints;
        }
        //*********************************************************//
        public override void Draw(GameTime _gameTime)
        {
            #region Variables
            // Same camera-relative drawing as the arrow enemy; facing comes from the last
            // velocity-based direction.
            SpriteEffects drawDirection = (SpriteEffects)Direction;
            Color drawColor = RenderingManager.ColorHud0;
            Vector2 drawPosition = Position;
            #endregion

            spriteEntity.Draw(_gameTime,
                            new Vector2(drawPosition.X - Camera.Position.X + SpriteSet.SpriteOffset.X, drawPosition.Y - Camera.Position.Y + SpriteSet.SpriteOffset.Y),
                            new Vector2(zoom),
                            angle,
                            drawDirection,
                            drawColor);
        }
    }
}
