/*
 * Two named values in DraraLix.Core: Skin is 0 and Continue is 1.
 */
namespace DraraLix.Core
{
    public enum SpendType
    {
        Skin,
        Continue
    }
}
