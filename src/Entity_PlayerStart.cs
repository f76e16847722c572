/*
 * Marks where the player starts and which way they face. At construction it takes its collision
 * box from the sprite set's bounds, without loading the sprites, and registers its ID through
 * Level.SetStartPoint. Turning it on or off only toggles IsActive.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ninja_Desktop
{
    public class Entity_PlayerStart : Entity_Enemy
    {
        public Entity_PlayerStart(Point _position, FaceDirection _direction, EntitySet _spriteSet, int _entID)
        {
            Position = _position.ToVector2();
            PositionDefault = _position;
            Direction = _direction;
            Type = EntityType.PlayerStart;
            localBoundingRectangle = _spriteSet.Bounds;
            EntID = _entID;
            Level.SetStartPoint(_entID);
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
