using Microsoft.Xna.Framework;

namespace Ninja_Desktop.Entities
{
    /// <summary>
    /// Stays at its anchor.
    /// </summary>
    public class BhvrStand : Bhvr
    {
    }

    /// <summary>
    /// Stays at its anchor; the entity fires.
    /// </summary>
    public class BhvrStandFire : Bhvr
    {
    }

    /// <summary>
    /// Goes a number of 16-pixel tiles to one side of its anchor and back, over and over.
    /// </summary>
    public class BhvrLine : Bhvr
    {
        public BhvrLine(int _tiles)
        {
            PathPoints = new Point[] { Point.Zero, new Point(_tiles * Tile.Width, 0), Point.Zero };
            LoopPath = true;
        }
    }

    public class BhvrLineLeft2 : BhvrLine { public BhvrLineLeft2() : base(-2) { } }
    public class BhvrLineLeft4 : BhvrLine { public BhvrLineLeft4() : base(-4) { } }
    public class BhvrLineLeft8 : BhvrLine { public BhvrLineLeft8() : base(-8) { } }
    public class BhvrLineRight2 : BhvrLine { public BhvrLineRight2() : base(2) { } }
    public class BhvrLineRight4 : BhvrLine { public BhvrLineRight4() : base(4) { } }
    public class BhvrLineRight8 : BhvrLine { public BhvrLineRight8() : base(8) { } }
}
