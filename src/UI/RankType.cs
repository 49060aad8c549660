/*
 * The two rank lists: Friend and World.
 */
namespace Atlantis.UI
{
    public enum RankType
    {
        Friend,
        World,
    }
}
