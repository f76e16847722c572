using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Ninja_Desktop
{
    /// <summary>
    /// A level as read from its map: drawing layers, collision rows and entities. The nested
    /// types are structs, so array slots that the reader never fills hold empty values.
    /// </summary>
    public class DataLevelBase
    {
        #region Declarations
        /// <summary>
        /// Width of the map in tiles.
        /// </summary>
        public int LevelWidth;
        /// <summary>
        /// Layers up to and including this index draw behind the entities.
        /// </summary>
        public int LayersEnt;
        /// <summary>
        /// One string a map row, one collision digit a cell.
        /// </summary>
        public List<string> CollisionTiles;
        public LayerInfos[] LayersInfos;
        public EntityInfos[] EntitiesInfos;
        #endregion

        public struct LayerInfos
        {
            public float ScrollSpeed;
            public int BlendMode;
            public SegmentInfos[] Segments;
        }

        public struct SegmentInfos
        {
            public Vector3 Position;
            public TileInTextureInfos SegmentTexture;
        }

        public struct TileInTextureInfos
        {
            /// <summary>
            /// Sprite name, or null for an empty cell.
            /// </summary>
            public string TextureMaterial;
            public bool IsFullTexture;
            /// <summary>
            /// Column and row of a 16x16 tile inside the sprite.
            /// </summary>
            public Point PositionInTexture;
        }

        public struct EntityInfos
        {
            public EntityType Type;
            public Point Position;
            public Point PosOffset;
            public EntitySet SpriteSet;
            public Bhvr Behavior;
            public FaceDirection Direction;
            public bool FollowCamera;
            public float WaitTime;
            public int Difficulty;
            public int Life;
            public float Speed;
            public int Damages;
            public int Points;
            public int Bonus;
            public bool IsInvincible;
        }
    }
}
