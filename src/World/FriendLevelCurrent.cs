/*
 * Declares FriendLevelCurrent, a class with no members.
 */
namespace Atlantis.World
{
    public class FriendLevelCurrent
    {
    }
}
