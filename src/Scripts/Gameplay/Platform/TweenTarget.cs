/*
 * Three named values in order: Position is the default 0, then Scale and All.
 */
namespace DraraLix.Core
{
    public enum TweenTarget
    {
        Position,
        Scale,
        All
    }
}
