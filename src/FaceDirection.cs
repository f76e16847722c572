/*
 * Horizontal facing; Right is zero and Left is one.
 */
namespace Ninja_Desktop
{
    public enum FaceDirection
    {
        Right, Left,
    }
}
