namespace Ninja_Desktop
{
    /// <summary>
    /// Kinds of collision cell, valued as the collision layer's digit minus one.
    /// </summary>
    public enum TileType
    {
        Passable = 0,
        Impassable = 1,
        Hangable = 2,
        Trap = 3
    }
}
