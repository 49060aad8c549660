namespace Atlantis
{
    public class UserLevelData
    {
        // How many times the player has failed the latest level.
        public int FailCount;
        // The furthest level the player has reached.
        public int LatestLevel;
    }
}
