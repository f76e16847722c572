/*
 * Tracks a torch that the level counts: the constructor adds one to the level's torch count, and a
 * successful hit removes one, plays a sound, flashes the screen and turns the torch off.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja_Desktop
{
    public class Entity_Torch : Entity_Enemy
    {
        public Entity_Torch(Point _position, EntitySet _spriteSet)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Type = EntityType.Torch;
            DefaultType = EntityType.Torch;
            zoom = 1;

            LoadSpriteSet(_spriteSet);
            // This is the only place the torch is counted, so Default does not add it back to the
            // level's count.
            Level.AddOneTorch();

            Default();
        }

        public override void Update(GameTime _gameTime)
        {
            float time = (float)_gameTime.ElapsedGameTime.TotalSeconds;
            HitTimer -= time;
        }
        public override int Hurt(int _damage)
        {
            // Nothing here clears IsAlive, so after a hit it is TurnOff's clearing of IsActive
            // that ends the torch; each call that passes this check lowers the count by one.
            if (IsAlive && HitTimer <= 0)
            {
                HitTimer = MaxHitTime;
                AudioManager.Play(AudioManager.Sounds.Sound_Torch);
                GameManager.FlashScreen(RenderingManager.ColorHud2 * 0.15f, 0.05f);
                Level.RemoveOneTorch();

                TurnOff();
            }
            return 0;
        }
        public override void TurnOn()
        {
            IsActive = true;
            // Records that the torch has been active; Default clears it again.
            HasLived = true;
        }
        public override void TurnOff()
        {
            IsActive = false;
        }
        public override void Default()
        {
            // Turn off
            IsActive = false;
            HasLived = false;

            // Reset life
            IsAlive = true;
            Life = DefaultLife;

            // Idle
            if (SpriteSet.AnimIdle != null)
                spriteEntity.PlayAnimation(SpriteSet.AnimIdle);
        }

        public override void Draw(GameTime _gameTime)
        {
            Color color = RenderingManager.ColorHud0;

            spriteEntity.Draw(_gameTime, new Vector2(Position.X - Camera.Position.X + SpriteSet.SpriteOffset.X, Position.Y - Camera.Position.Y + SpriteSet.SpriteOffset.Y), new Vector2(zoom), angle, SpriteEffects.None, color);
        }
    }
}
