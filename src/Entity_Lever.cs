/*
 * Runs a lever that shares its id with a door through Level.SetLever and Level.TriggerDoor. Each
 * accepted hit flips it between Idle and Attack, swaps its animation and triggers the door with
 * the same id. Update only runs the hit timer down, and that timer decides when the next flip is
 * allowed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja_Desktop
{
    public class Entity_Lever : Entity_Enemy
    {
        public Entity_Lever(Point _position, EntitySet _spriteSet, int _entID)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Type = EntityType.Lever;
            DefaultType = EntityType.Lever;
            IsInvincible = true;
            CanOutBounds = false;
            EntID = _entID;


            Level.SetLever(_entID);

            LoadSpriteSet(_spriteSet);

            Default();
        }

        public override void Update(GameTime _gameTime)
        {
            float time = (float)_gameTime.ElapsedGameTime.TotalSeconds;
            HitTimer -= time;
        }
        public override int Hurt(int _damage)
        {
            // Each hit switches the lever and its door either way. A blade that stays on the lever
            // keeps its hit timer full, so one slash switches it only once.
            if (HitTimer <= 0)
            {
                // Sound and flash play whenever the timer has run out, even if neither branch
                // below matches because the animation it checks is missing.
                AudioManager.Play(AudioManager.Sounds.Sound_Lever);
                GameManager.FlashScreen(RenderingManager.ColorHud0 * 0.05f, 0.05f);

                if (animState == AnimState.Idle && SpriteSet.AnimIdle != null)
                {
                    spriteEntity.PlayAnimation(SpriteSet.AnimFire);
                    animState = AnimState.Attack;
                    GameManager.Level.TriggerDoor(EntID);
                }
                else if (animState == AnimState.Attack && SpriteSet.AnimFire != null)
                {
                    spriteEntity.PlayAnimation(SpriteSet.AnimIdle);
                    animState = AnimState.Idle;
                    GameManager.Level.TriggerDoor(EntID);
                }

            }
            // Set on every call, accepted or not; with a MaxHitTime of 0.5 seconds, a lever hit
            // every frame flips once and then not again until 0.5 seconds pass with no hit.
            HitTimer = MaxHitTime;
            return 0;
        }
        /// <summary>
        /// Same reset as Entity_Door, with a negative wait timer that nothing in this class reads.
        /// </summary>
        public override void Default()
        {
            // Turn off
            IsActive = false;
            HasLived = false;

            // Reset life
            IsAlive = true;

            // Reset position and moving state
            Position = new Vector2(PositionDefault.X, PositionDefault.Y);
            Type = DefaultType;

            // Waiting
            WaitTimer = -(Math.Abs(DefaultWaitTime));

            // Idle
            animState = AnimState.Idle;
            spriteEntity.PlayAnimation(SpriteSet.AnimIdle);
        }

        public override void Draw(GameTime _gameTime)
        {
            SpriteEffects flip = SpriteEffects.None;
            Color color = RenderingManager.ColorHud0;

            // Drawn unflipped and shifted by the sprite set's offset.
            spriteEntity.Draw(_gameTime, new Vector2(Position.X - Camera.Position.X + SpriteSet.SpriteOffset.X, Position.Y - Camera.Position.Y + SpriteSet.SpriteOffset.Y), new Vector2(zoom), angle, flip, color);
        }
    }
}
