/*
 * Three named values in order: WorldForward is the default 0, then WorldLeft and WorldRight.
 */
namespace DraraLix.Core
{
    public enum Direction
    {
        WorldForward,
        WorldLeft,
        WorldRight
    }
}
