namespace Ninja_Desktop
{
    /// <summary>
    /// Specifies how to respond when a Ninja tile collides with others.
    /// </summary>
    public enum TileCollision
    {
        /// <summary>
        /// A Ninja tile that is passable.
        /// </summary>
        Passable = 0,

        /// <summary>
        /// A fully solid tile.
        /// </summary>
        Impassable = 1,

        /// <summary>
        /// A tile that is hangable.
        /// </summary>
        Hangable = 2,

        /// <summary>
        /// A tile that hurts himself when touch on it.
        /// </summary>
        Hurt = 3,

        /// <summary>
        /// A tile that is passable with some exceptions
        /// </summary>
        Platform = 6
    }
}
