/*
 * Runs a block that switches between solid and open. Every four seconds of its timer it swaps
 * phase: the idle phase marks the level tile under it Impassable, and the fire phase makes that
 * tile Passable once the animation passes frame 3. The doubled wait time passed in sets where in
 * that cycle the block starts, and Default puts it back there.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja_Desktop
{
	public class Entity_BlockTimed : Entity_Enemy
	{
        public Entity_BlockTimed(Point _position, EntitySet _spriteSet, float _waitTime, int _entID)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Type = EntityType.BlockTimed;
            DefaultType = EntityType.BlockTimed;
            IsInvincible = true;
            CanOutBounds = false;
            WaitTimer = Math.Abs(_waitTime * 2f);
            DefaultWaitTime = Math.Abs(_waitTime * 2f);
            EntID = _entID;
            LoadSpriteSet(_spriteSet);
            Default();
        }

        public override void Update(GameTime _gameTime)
        {
            float elapsed = (float)_gameTime.ElapsedGameTime.TotalSeconds;

            // While the game is Frozen, neither the timer nor the tile changes, so the cycle picks
            // up where it paused.
            if (IsAlive && GameManager.GetGameState != GameManager.GState.Frozen)
            {
                if (animState == AnimState.Idle && SpriteSet.AnimIdle != null)
                {
                    spriteEntity.PlayAnimation(SpriteSet.AnimIdle);
                    // The tile index comes from dividing the position by tile size, so Position
                    // must lie inside the level grid. This write repeats on every idle frame.
                    Level.Tiles[(int)(Position.X / Tile.Width), (int)(Position.Y / Tile.Height)].Collision = TileCollision.Impassable;
                    if (WaitTimer >= 4f)
                    {
                        animState = AnimState.Attack;
                        // Subtracting 4 instead of zeroing keeps any overshoot, so phase lengths
                        // do not drift with frame time.
                        WaitTimer -= 4f;
                    }
                }
                else if (animState == AnimState.Attack && SpriteSet.AnimFire != null)
                {
                    spriteEntity.PlayAnimation(SpriteSet.AnimFire);
                    if (spriteEntity.FrameIndex > 3)
                    {
                        Level.Tiles[(int)(Position.X / Tile.Width), (int)(Position.Y / Tile.Height)].Collision = TileCollision.Passable;
                    }
                    if (WaitTimer >= 4f)
                    {
                        animState = AnimState.Idle;
                        WaitTimer -= 4f;
                    }
                }
                WaitTimer += elapsed;
            }
        }

        /// <summary>
        /// Switch signals leave the block's cycle unchanged.
        /// </summary>
        public override void TurnOn(){}
        public override void TurnOff(){}

        public override void Default()
        {
            IsActive = true;
            IsAlive = true;
            HasLived = false;
            Position = new Vector2(PositionDefault.X + Offset.X, PositionDefault.Y + Offset.Y);
            Type = DefaultType;
            // Example: a wait of 1 gives DefaultWaitTime 2 and a start of 2.25, so the first idle
            // phase lasts 1.75 s. A wait of 2 or more starts at 4.25 or above, so the first Update
            // goes straight to the fire phase.
            WaitTimer = 0.25f + Math.Abs(DefaultWaitTime);
            animState = AnimState.Idle;
            spriteEntity.PlayAnimation(SpriteSet.AnimIdle);
        }

        public override void Draw(GameTime _gameTime)
        {
            SpriteEffects flip = (SpriteEffects)Direction;
            Color tint = RenderingManager.ColorHud0;

            spriteEntity.Draw(_gameTime, new Vector2(Position.X - Camera.Position.X, Position.Y - Camera.Position.Y), new Vector2(zoom), angle, flip, tint);
        }
    }
}
