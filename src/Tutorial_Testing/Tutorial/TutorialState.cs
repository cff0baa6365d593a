/*
 * Declares no named members, so even its default value of 0 has no name.
 */
namespace DraraLix.Tutorial
{
    public enum TutorialState
    {
    }
}
