/*
 * Scripted animated scenery with a wait, a path and an end rule. After a configured wait at its
 * spawn point plus offset, it follows a list of path points, each relative to that start, at up to
 * Speed pixels per frame. Update counts the negative WaitTimer up to zero, then hands control to
 * MoveOnPath. MoveOnPath runs a small state machine: Zero snaps to the start, PathPoints walks the
 * points, and End either loops back through a fresh wait or trails a player. Default clears this
 * state and is called last in the constructor, so the behavior, offset and sprite set must be
 * assigned before it runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
    public class Entity_Animation : Entity_Enemy
    {
        public Entity_Animation(Point _position, Point _offset,
                                EntitySet _spriteSet, Bhvr _behavior,
                                FaceDirection _direction,
                                bool _followCamera, float _waitTime,
                                int _difficulty, int _life,
                                float _speed, int _damages, int _points, int _bonus,
                                bool _isInvincible, int _entID)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Type = EntityType.Animation;
            DefaultType = EntityType.Animation;
            Offset = _offset;
            zoom = 1.0f;
            OffsetDefault = _offset;
            MyBehavior = _behavior;
            Direction = _direction;
            FollowCamera = _followCamera;
            Path = MyBehavior.PathPoints;

            IsInvincible = true;
            CanOutBounds = false;
            // Any sign of _waitTime becomes a negative count-up: 2 or -2 both give -2, so about
            // two seconds pass before Update starts moving along the path.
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

        public override void Update(GameTime _gameTime)
        {
            float delta = (float)_gameTime.ElapsedGameTime.TotalSeconds;
            // HitTimer keeps counting down every frame, whether the entity is waiting or moving.
            HitTimer -= delta;

            if (WaitTimer >= 0)
            {
                // Camera X is captured on the first frame after the wait so the path can later
                // slide by the scroll since then. If the camera is at X 0 the stored value stays 0
                // and is read again next frame.
                if (FollowCamera && camOffsetOnWake == 0)
                    camOffsetOnWake = (int)Camera.Position.X;

                // Passed by ref so MoveOnPath advances the entity's own path index, position and
                // velocity in place.
                MoveOnPath(ref pathID, ref Position, ref velocity, PositionDefault);
            }
            else
            {
                // While waiting, the entity is pinned to spawn plus offset every frame, including
                // during a loop's pause between passes.
                WaitTimer += delta;
                Point offset = PositionDefault.Add(Offset);
                Position = new Vector2(offset.X, offset.Y);
            }
        }

        protected override void MoveOnPath(
            ref int _pathID,
            ref Vector2 _position,
            ref Vector2 _velocity,
            Point _defaultPos)
        {
            // Anchor that every Path entry is added to; path points are offsets from it, not world
            // positions. With FollowCamera it shifts by the scroll since waking: camera moved from
            // 100 to 160 gives start X + 60.
            Point _start = _defaultPos.Add(Offset);
            float _speed = Speed;

            if (FollowCamera)
                _start.X += (int)Camera.Position.X - camOffsetOnWake;

            // First frame after waking: place the entity on the anchor and go straight to walking
            // points, skipping StartOffset.
            if (behaviorState == BehaviorState.Zero)
            {
                _position = new Vector2(_start.X, _start.Y);
                behaviorState = BehaviorState.PathPoints;
            }
            else if (behaviorState == BehaviorState.StartOffset)
            {
                // StartOffset is only entered from a loop restart, with _pathID back at 0: head
                // straight for that point at Speed per frame. Once within one step it switches
                // without snapping, and PathPoints covers the rest.
                Point _o = _start.Add(Path[_pathID]);
                Vector2 Destination = new Vector2(_o.X, _o.Y);

                Vector2 toDest = Destination - _position;
                float distance = Vector2.Distance(_position, Destination);

                //terminé avec cette étape
                if (distance <= _speed)
                {
                    behaviorState = BehaviorState.PathPoints;
                }
                else
                {
                    toDest.Normalize();
                    _velocity = toDest * _speed;
                    _position += _velocity;
                }
            }
            else if (behaviorState == BehaviorState.PathPoints)
            {
                float distMoved = 0;

                // Keeps the entity level with an anchor that moves with this frame's camera
                // scroll.
                if (FollowCamera)
                    _position.X += Camera.ScrollXFrameValue;
                
                // With Speed at zero or below nothing moves, so the entity never reaches End.
                if (_speed > 0)
                {
                    // Spends a budget of Speed pixels across as many points as fit this frame.
                    // Example with speed 4: the next point is 1.5 away, so it is reached, pathID
                    // advances and distMoved is 1.5. The point after is 10 away, so the entity
                    // moves 2.5 toward it and the loop stops.
                    while (distMoved < _speed)
                    {
                        Point _o = _start.Add(Path[_pathID]);
                        Vector2 _finalPoint = new Vector2(_o.X, _o.Y);
                        Vector2 toDest = _finalPoint - _position;
                        float distToMove = toDest.Length();
                        
                        // A point farther than the budget left is only moved toward, so the
                        // frame never goes past speed.
                        if (distToMove > _speed - distMoved)
                        {
                            toDest.Normalize();
                            _velocity = toDest * (_speed - distMoved);
                            _position += _velocity;
                            distMoved += (_speed - distMoved);
                            break;
                        }
                        else
                        {
                            //Fin du Chemin
                            if (_pathID == Path.Length - 1)
                            {
                                // Last point: snap onto it, drop any leftover budget and switch to
                                // End. The zero check skips normalizing a zero-length vector.
                                if (toDest != Vector2.Zero) toDest.Normalize();
                                _velocity = toDest * distToMove;
                                _position += _velocity;
                                distMoved = _speed;
                                
                                behaviorState = BehaviorState.End;
                                break;
                            }
                            else
                            {
                                // A point already reached is skipped without a move, and the
                                // leftover budget carries on to the next one.
                                if (distToMove != 0)
                                {
                                    toDest.Normalize();
                                    _velocity = toDest * distToMove;
                                    _position += _velocity;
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
                // Looping restarts from the first point after the full wait again; during that
                // wait Update pins the entity back to spawn plus offset.
                if (MyBehavior.LoopPath)
                {
                    _pathID = 0;
                    WaitTimer = DefaultWaitTime;
                    behaviorState = BehaviorState.StartOffset;
                }
                else if ((MyBehavior.FollowPlayerX) && (animState == AnimState.Move))
                {
                    // Chases the chosen player's X by at most Speed per frame. At a distance of 10
                    // with speed 3, Clamp(-10, -3, 3) = -3, so it moves 3 toward them.
                    int _p = GameManager.GetTargetPlayer(Position, false);
                    float _distance = _position.X - GameManager.Players[_p].Position.X;
                    if (_distance != 0.0f)
                        _position += new Vector2(MathHelper.Clamp(-_distance, -_speed, _speed), 0);
                }
                // Not chained to the X branch, so the Y chase can run in the same frame as either
                // the loop restart or the X chase.
                if ((MyBehavior.FollowPlayerY) && (animState == AnimState.Move))
                {
                    int _p = GameManager.GetTargetPlayer(Position, false);
                    float _distance = _position.Y - GameManager.Players[_p].Position.Y;
                    if (_distance != 0.0f)
                        _position += new Vector2(0, MathHelper.Clamp(-_distance, -_speed, _speed));
                }
            }
        }

        public override void Default()
        {
            // Back to the spawned but inactive state. Clearing camOffsetOnWake makes the next wake
            // capture a new camera position.
            IsActive = false;
            IsAlive = true;
            HasLived = false;
            Life = DefaultLife;
            Offset = OffsetDefault;
            Position = new Vector2(PositionDefault.X + Offset.X, PositionDefault.Y + Offset.Y);
            Type = DefaultType;
            behaviorState = BehaviorState.Zero;
            animState = AnimState.Idle;
            WaitTimer = -Math.Abs(DefaultWaitTime);
            camOffsetOnWake = 0;

            // Sprite sets without an idle animation fall back to the move animation.
            if (SpriteSet.AnimIdle != null)
                spriteEntity.PlayAnimation(SpriteSet.AnimIdle);
            else
                spriteEntity.PlayAnimation(SpriteSet.AnimMove);

            pathID = 0;
            pathLoop = 0;
            angle = 0.0f;

            Path = MyBehavior.PathPoints;
        }

        public override void Draw(GameTime _gameTime)
        {
            // Direction is cast straight to SpriteEffects to choose horizontal flipping.
            SpriteEffects effect = (SpriteEffects)Direction;
            Color color = (HitTimer > 0) ? new Color(1.0f, 0.8f, 0.8f) : RenderingManager.ColorHud0;

            // Once a non-looping animation finishes, the sprite stops being drawn. Screen position
            // is world position minus the camera, plus the sprite set's offset.
            if (!(spriteEntity.IsOver))
                spriteEntity.Draw(_gameTime, new Vector2(Position.X - Camera.Position.X + SpriteSet.SpriteOffset.X,
                    Position.Y - Camera.Position.Y + SpriteSet.SpriteOffset.Y), angle, effect, RenderingManager.ColorHud0);
        }
    }
}
