using Microsoft.Xna.Framework;

namespace Ninja_Desktop
{
    /// <summary>
    /// How an entity moves: a path of offsets from its anchor, and what it does at the path's end.
    /// </summary>
    public class Bhvr
    {
        #region Declarations
        /// <summary>
        /// Offsets from the anchor, walked in order at the entity's speed.
        /// </summary>
        public Point[] PathPoints;
        /// <summary>
        /// Starts the path again once its last point is reached.
        /// </summary>
        public bool LoopPath;
        /// <summary>
        /// Chases the player on that axis once a path that does not loop has ended.
        /// </summary>
        public bool FollowPlayerX, FollowPlayerY;
        #endregion
    }
}
