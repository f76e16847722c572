/*
 * Four behavior stages, Zero through End, valued zero to three.
 */
namespace Ninja_Desktop
{
    public enum BehaviorState
    {
        Zero,
        StartOffset,
        PathPoints,
        End,
    }
}
