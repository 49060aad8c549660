using System.Collections.Generic;

namespace Atlantis
{
    /// <summary>
    /// The rank lists last received from the server, for the rank views. Each Add replaces the
    /// stored list with the reply's.
    /// </summary>
    public class UserInfoData
    {
        public List<RankScore> WeekBattleFriendScores = new List<RankScore>();
        public List<RankScore> WeekBattleRanks = new List<RankScore>();
        public List<RankScore> WantedRanks = new List<RankScore>();
        public int WantedRankIndex;

        public void AddWeekBattleFriendScore(List<RankScore> scores)
        {
            WeekBattleFriendScores = scores;
        }

        public void AddWantedRank(List<RankScore> scores, int index)
        {
            WantedRanks = scores;
            WantedRankIndex = index;
        }

        public void AddWeekBattleRank(List<RankScore> scores)
        {
            WeekBattleRanks = scores;
        }
    }
}
