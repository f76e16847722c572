/*
 * Bullet kinds; Arrow is the only member, valued zero.
 */
namespace Ninja_Desktop
{
    public enum BulletType
    {
        Arrow
    }
}
