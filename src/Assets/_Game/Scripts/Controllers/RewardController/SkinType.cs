/*
 * Two named values: World is 0, which is the default, and Player is 1.
 */
namespace DraraLix.Core
{
    public enum SkinType
    {
        World,
        Player
    }
}
