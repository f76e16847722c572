/*
 * Declares read-only tuning values that an implementation supplies per difficulty: player lives
 * and POW amounts, common enemy multipliers, and life and timing values for the CyberStrugg boss.
 */
namespace Ninja_Desktop
{
    public interface IDifficultyConstants
    {
        int TimeToPointsMul { get; }
        int PlayerArcadeLives { get; }
        int PlayerStartPOWWeapon { get; }
        int PlayerStartPOWCapsules { get; }

        int PlayerDeathSubPOWWeapon { get; }
        int PlayerDeathSubPOWSpeed { get; }
        int PlayerDeathSubPOWCapsule { get; }

        /// <summary>
        /// These two multipliers are floats, so they can scale enemy and bullet speeds by
        /// fractions.
        /// </summary>
        float EnemiesCommonSpeedMul { get; }
        float EnemiesCommonBulletSpeedMul { get; }

        int EnemiesComposedTurretLife { get; }

        int BossCyberStruggLife { get; }
        float BossCyberStruggBeamDuration { get; }
        float BossCyberStruggMultiDuration { get; }
        float BossCyberStruggMultiFireRate { get; }
        float BossCyberStruggMultiSpeed1 { get; }
        float BossCyberStruggMultiSpeed2 { get; }
        float BossCyberStruggHomingFireRate { get; }
        float BossCyberStruggHomingSpeed { get; }
    }
}
