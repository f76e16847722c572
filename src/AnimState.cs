/*
 * Names the animation states, Idle through Enter, valued zero to eleven.
 */
namespace Ninja_Desktop
{
    public enum AnimState
    {
        Idle,
        Born,
        Move,
        Run,
        Jump,
        Crouch,
        Roll,
        Attack,
        Hang,
        Die,
        Exit,
        Enter
    }
}
