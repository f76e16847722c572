using Microsoft.Xna.Framework;

namespace Ninja_Desktop.Entities
{
    /// <summary>
    /// The player's start point: only its area, which wakes it with the camera.
    /// </summary>
    public class SpriteSetPlayerSpawn : EntitySet
    {
        public SpriteSetPlayerSpawn()
        {
            Bounds = new Rectangle(-8, -8, 16, 16);
        }
    }

    /// <summary>
    /// The level exit: the room ends once the player's centre is inside these bounds.
    /// </summary>
    public class SpriteSetPlayerExit : EntitySet
    {
        public SpriteSetPlayerExit()
        {
            Bounds = new Rectangle(-8, -24, 16, 32);
        }
    }

    /// <summary>
    /// A turret that fires an arrow every two seconds in the way it faces. The arrows share its
    /// bounds as their hit box.
    /// </summary>
    public class SpriteSetArrow : EntitySet
    {
        public SpriteSetArrow()
        {
            SheetID = 0;
            WeapSheetID = 0;
            Bounds = new Rectangle(-6, -3, 12, 6);
            BulletOffset = new Point(10, 0);
            BulletSpeed = 90f;
            FireRate = 2f;
            AnimIdle = new SpriteAnimation("arrowIdle", true, 0.2f, new string[] { "Turret 1", "Turret 2" });
            AnimBullet = new SpriteAnimation("arrowBullet", true, 0.1f, new string[] { "Arrow 1" });
            AnimImpact = new SpriteAnimation("arrowImpact", false, 0.08f, new string[] { "Impact 1", "Impact 2", "empty" });
            SoundFire = AudioManager.Sounds.Sound_Kunai;
        }
    }

    /// <summary>
    /// A spinning wheel, standing or moving along its behaviour's path.
    /// </summary>
    public class SpriteSetWheel : EntitySet
    {
        public SpriteSetWheel()
        {
            SheetID = 0;
            Bounds = new Rectangle(-7, -7, 14, 14);
            AnimMove = new SpriteAnimation("wheelMove", true, 0.08f, new string[] { "Wheel 1", "Wheel 2", "Wheel 3", "Wheel 4" });
        }
    }

    /// <summary>
    /// Bamboo spikes in the tile above the floor. Fire raises them, Idle lowers them; the entity
    /// sets its hit box from the frame shown.
    /// </summary>
    public class SpriteSetBambooTrapDown : EntitySet
    {
        public SpriteSetBambooTrapDown()
        {
            SheetID = 0;
            Bounds = new Rectangle(-4, 12, 8, 2);
            SpriteOffset = new Point(0, 8);
            AnimIdle = new SpriteAnimation("bambooDown", false, 0.1f, new string[] { "Bamboo 3", "Bamboo 2", "Bamboo 1" });
            AnimFire = new SpriteAnimation("bambooUp", false, 0.1f, new string[] { "Bamboo 1", "Bamboo 1", "Bamboo 2", "Bamboo 3", "Bamboo 3" });
        }
    }

    /// <summary>
    /// A ninja that leaps up (Born), slashes at the top of its leap (Fire) and drops back (Idle).
    /// </summary>
    public class SpriteSetNinjaSlash : EntitySet
    {
        public SpriteSetNinjaSlash()
        {
            SheetID = 0;
            Bounds = new Rectangle(-4, -18, 8, 24);
            SpriteOffset = new Point(0, -6);
            AnimMove = new SpriteAnimation("ninjaStand", true, 0.2f, new string[] { "Ninja Stand 1" });
            AnimBorn = new SpriteAnimation("ninjaLeap", false, 0.2f, new string[] { "Ninja Leap 1", "Ninja Leap 1", "Ninja Leap 1", "Ninja Leap 1" });
            AnimFire = new SpriteAnimation("ninjaSlash", false, 0.08f, new string[] { "Ninja Slash 1", "Ninja Slash 2", "Ninja Slash 3", "Ninja Slash 4", "Ninja Slash 4" });
            AnimIdle = new SpriteAnimation("ninjaFall", false, 0.2f, new string[] { "Ninja Stand 1", "Ninja Stand 1" });
        }
    }

    /// <summary>
    /// A block that is solid while Idle plays and opens after frame 3 of Fire.
    /// </summary>
    public class SpriteSetBlockTimed : EntitySet
    {
        public SpriteSetBlockTimed()
        {
            SheetID = 0;
            Bounds = new Rectangle(-8, -8, 16, 16);
            AnimIdle = new SpriteAnimation("blockTimedIdle", true, 0.2f, new string[] { "Block 1" });
            AnimFire = new SpriteAnimation("blockTimedOpen", false, 0.08f, new string[] { "Block 1", "Block 2", "Block 3", "Block 4", "Block 5" });
        }
    }

    /// <summary>
    /// A block that crumbles when the player touches it and opens after frame 6 of Fire. Its
    /// bounds reach one pixel past the tile, so pushing against it or standing on it counts as a
    /// touch.
    /// </summary>
    public class SpriteSetBlockTouched : EntitySet
    {
        public SpriteSetBlockTouched()
        {
            SheetID = 0;
            Bounds = new Rectangle(-9, -9, 18, 18);
            AnimIdle = new SpriteAnimation("blockTouchedIdle", true, 0.2f, new string[] { "Block 1" });
            AnimFire = new SpriteAnimation("blockTouchedOpen", false, 0.08f, new string[] { "Block 1", "Block 2", "Block 1", "Block 2", "Block 3", "Block 3", "Block 4", "Block 5" });
        }
    }

    /// <summary>
    /// A door: Idle is closed, Fire is open.
    /// </summary>
    public class SpriteSetDoor : EntitySet
    {
        public SpriteSetDoor()
        {
            SheetID = 0;
            Bounds = new Rectangle(-8, -8, 16, 16);
            AnimIdle = new SpriteAnimation("doorClosed", true, 0.2f, new string[] { "Door 1" });
            AnimFire = new SpriteAnimation("doorOpen", false, 0.1f, new string[] { "Door 2" });
        }
    }

    /// <summary>
    /// A lever: Idle is up, Fire is pulled.
    /// </summary>
    public class SpriteSetLever : EntitySet
    {
        public SpriteSetLever()
        {
            SheetID = 0;
            Bounds = new Rectangle(-8, -8, 16, 16);
            AnimIdle = new SpriteAnimation("leverUp", true, 0.2f, new string[] { "Lever 1" });
            AnimFire = new SpriteAnimation("leverDown", false, 0.1f, new string[] { "Lever 2" });
        }
    }

    /// <summary>
    /// A burning torch that a slash puts out.
    /// </summary>
    public class SpriteSetTorch : EntitySet
    {
        public SpriteSetTorch()
        {
            SheetID = 0;
            Bounds = new Rectangle(-6, -8, 12, 16);
            AnimIdle = new SpriteAnimation("torchBurn", true, 0.15f, new string[] { "Torch 1", "Torch 2" });
        }
    }
}
