using Microsoft.Xna.Framework;

namespace Ninja_Desktop
{
    /// <summary>
    /// What an entity looks and sounds like: its sheet, animations, hit box and sounds. A member
    /// left null means the entity has no such animation or sound.
    /// </summary>
    public class EntitySet
    {
        #region Declarations
        /// <summary>
        /// Indices into RenderingManager.GameSheets for the entity and for its bullets.
        /// </summary>
        public int SheetID, WeapSheetID;
        /// <summary>
        /// Hit box relative to the entity's position.
        /// </summary>
        public Rectangle Bounds;
        public Point SpriteOffset, BulletOffset;
        /// <summary>
        /// Pixels per second.
        /// </summary>
        public float BulletSpeed;
        /// <summary>
        /// Seconds between shots.
        /// </summary>
        public float FireRate;
        public bool AimPlayer;

        public SpriteAnimation AnimIdle, AnimBorn, AnimMove, AnimFire, AnimDie, AnimImpact, AnimBullet;
        public SpriteAnimation[] AnimCustoms;

        public AudioManager.Sounds? SoundBorn, SoundFire, SoundImpact, SoundDie;
        #endregion
    }
}
