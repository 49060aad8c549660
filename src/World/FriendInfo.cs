/*
 * Declares FriendInfo, a class with no members.
 */
namespace Atlantis.World
{
    public class FriendInfo
    {
    }
}
