/*
 * Runs a block that stays solid while idle and gives way once the player touches it. In Idle,
 * Update marks its tile impassable every frame; when the block's box overlaps the first player's,
 * it switches to Attack. Once the fire animation passes frame 6 the tile turns passable, and five
 * seconds after contact the block returns to Idle and becomes solid again. Time only advances
 * while IsAlive is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja_Desktop
{
    public class Entity_BlockTouched : Entity_Enemy
    {
        public Entity_BlockTouched(Point _position, EntitySet _spriteSet, int _entID)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Type = EntityType.BlockTimed;
            DefaultType = EntityType.BlockTimed;
            IsInvincible = true;
            CanOutBounds = false;
            EntID = _entID;

            LoadSpriteSet(_spriteSet);

            Default();
        }

        public override void Update(GameTime _gameTime)
        {
            // Hit timer
            float time = (float)_gameTime.ElapsedGameTime.TotalSeconds;
            // Counts down with no floor and goes negative; nothing in this class reads it.
            HitTimer -= time;

            if (IsAlive)
            {
                // If touch by player
                if (animState == AnimState.Idle && SpriteSet.AnimIdle != null)
                {
                    spriteEntity.PlayAnimation(SpriteSet.AnimIdle);
                    // The tile is found by dividing the position by the tile size and truncating;
                    // with 16-pixel tiles, (48, 32) selects column 3, row 2.
                    Level.Tiles[(int)(Position.X / Tile.Width), (int)(Position.Y / Tile.Height)].Collision = TileCollision.Impassable;

                    if (BoundingRectangle.Intersects(GameManager.Players[0].BoundingRectangle))
                    {
                        animState = AnimState.Attack;
                        // Reset so the five-second Attack phase is counted from the moment of
                        // contact, which also overrides the 5 that Default leaves in the timer.
                        WaitTimer = 0f;
                    }

                }
                else if (animState == AnimState.Attack && SpriteSet.AnimFire != null)
                {
                    spriteEntity.PlayAnimation(SpriteSet.AnimFire);
                    if (spriteEntity.FrameIndex > 6) Level.Tiles[(int)(Position.X / Tile.Width), (int)(Position.Y / Tile.Height)].Collision = TileCollision.Passable;

                    // WaitTimer is advanced after both branches, so it grows in Idle as well, but
                    // only this check reads it.
                    if (WaitTimer >= 5f)
                    {
                        animState = AnimState.Idle;
                        WaitTimer = 0f;
                    }
                }

                // Wait timer
                WaitTimer += time;
            }
        }
        public override void Default()
        {
            // Turn off
            IsActive = false;
            HasLived = false;

            // Reset life
            IsAlive = true;

            // Reset position and moving state
            Position = new Vector2(PositionDefault.X + Offset.X, PositionDefault.Y + Offset.Y);
            Type = DefaultType;

            // Waiting
            WaitTimer = 5f;

            // Idle
            animState = AnimState.Idle;
            spriteEntity.PlayAnimation(SpriteSet.AnimIdle);
        }

        public override void Draw(GameTime _gameTime)
        {
            // Direction is cast straight to SpriteEffects, so its values must line up with that
            // enum's flags.
            SpriteEffects flip = (SpriteEffects)Direction;
            Color color = RenderingManager.ColorHud0;

            // The screen position is truncated to whole pixels before drawing.
            spriteEntity.Draw(_gameTime, new Vector2((int)(Position.X - Camera.Position.X), (int)(Position.Y - Camera.Position.Y)), new Vector2(zoom), angle, flip, color);
        }
    }
}
