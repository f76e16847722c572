/*
 * Entity kinds, numbered in groups: enemies from 20, Player at 100.
 */
namespace Ninja_Desktop
{
    public enum EntityType
    {
        PlayerStart, 
        /// <summary>
        /// PlayerExit takes 10, so BlockTouched through Torch continue from 3 as 4 to 7.
        /// </summary>
        PlayerExit = 10,
        Animation = 2,
        BlockTimed = 3,
        BlockTouched,
        Door, 
        Lever, 
        Torch, 

        Enemy_Wheel_static = 20,
        Enemy_Wheel, 
        Enemy_Arrow, 
        Enemy_BambooTrap, 
        Enemy_Ninja_Slash, 
        Enemy_With_Parts, 

        Player = 100,
    }
}
