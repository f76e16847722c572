/*
 * Marks the level exit. At construction it records its spawn point, uses the sprite set's bounds
 * as its collision box and registers its ID through Level.SetExitPoint. Turning it on or off only
 * toggles IsActive.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ninja_Desktop
{
    public class Entity_PlayerExit : Entity_Enemy
    {
        public Entity_PlayerExit(Point _position, EntitySet _spriteSet, int _entID)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Type = EntityType.PlayerExit;
            localBoundingRectangle = _spriteSet.Bounds;
            EntID = _entID;
            Level.SetExitPoint(_entID);
        }

        public override void TurnOn()
        {
            IsActive = true;
        }

        public override void TurnOff()
        {
            IsActive = false;
        }
    }
}
