/*
 * One named value, Social, which is also the enum's default of 0.
 */
namespace DraraLix.Core
{
    public enum PopupType
    {
        Social
    }
}
