/*
 * Runs a door tied to an id registered with Level.SetDoor. The door is closed in Idle, where its
 * tile is impassable, and open in Attack, where the tile is passable. Hurt gives a sound and a
 * faint screen flash when a closed door is struck and its hit timer has run out. Only a damage
 * value of exactly 666 opens or closes it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja_Desktop
{
    public class Entity_Door : Entity_Enemy
    {
        public Entity_Door(Point _position, EntitySet _spriteSet, int _entID)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Type = EntityType.Door;
            DefaultType = EntityType.Door;
            IsInvincible = true;
            CanOutBounds = false;
            EntID = _entID;

            // Registered before LoadSpriteSet and Default, with the same kind of id that
            // Entity_Lever passes to Level.TriggerDoor.
            Level.SetDoor(_entID);

            LoadSpriteSet(_spriteSet);

            Default();
        }

        public override void Update(GameTime _gameTime)
        {
            float time = (float)_gameTime.ElapsedGameTime.TotalSeconds;
            HitTimer -= time;
        }
        /// <summary>
        /// The feedback check runs before the toggle, so a 666 on a closed door also plays the
        /// sound and restarts the hit timer if it had run out; the toggle itself ignores HitTimer,
        /// so each 666 call flips the door.
        /// </summary>
        public override int Hurt(int _damage)
        {
            // If trigger / door is closed
            if (animState == AnimState.Idle && HitTimer <= 0)
            {
                HitTimer = MaxHitTime;

                AudioManager.Play(AudioManager.Sounds.Sound_Invincible);
                GameManager.FlashScreen(RenderingManager.ColorHud0 * 0.05f, 0.05f);
            }

            // Trigger door
            if (_damage == 666)
            {
                // If trigger / door is closed
                if (animState == AnimState.Idle && SpriteSet.AnimIdle != null)
                {
                    animState = AnimState.Attack;
                    spriteEntity.PlayAnimation(SpriteSet.AnimFire);
                    Level.Tiles[(int)(Position.X / Tile.Width), (int)(Position.Y / Tile.Height)].Collision = TileCollision.Passable;

                }
                else if (animState == AnimState.Attack && SpriteSet.AnimFire != null)
                {
                    animState = AnimState.Idle;
                    spriteEntity.PlayAnimation(SpriteSet.AnimIdle);
                    Level.Tiles[(int)(Position.X / Tile.Width), (int)(Position.Y / Tile.Height)].Collision = TileCollision.Impassable;
                }
            }


            return 0;
        }
        public override void TurnOn()
        {
            IsActive = true;

            // Tiles may not exist yet when the door is turned on; when they do, the tile is set
            // solid whatever the door's animation state.
            if (Level.Tiles != null)
                Level.Tiles[(int)(Position.X / Tile.Width), (int)(Position.Y / Tile.Height)].Collision = TileCollision.Impassable;
        }
        /// <summary>
        /// Puts the door back closed at its home point; the wait timer becomes minus the absolute
        /// DefaultWaitTime, so 2 and -2 both give -2.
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

            // Drawn unflipped, shifted by the sprite set's offset, and not rounded to pixels.
            spriteEntity.Draw(_gameTime, new Vector2(Position.X - Camera.Position.X + SpriteSet.SpriteOffset.X, Position.Y - Camera.Position.Y + SpriteSet.SpriteOffset.Y), new Vector2(zoom), angle, flip, color);
        }
    }
}
