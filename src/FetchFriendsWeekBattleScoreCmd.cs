using System.Collections.Generic;

namespace Atlantis
{
    /// <summary>
    /// Fetches the friends' week battle scores; the reply carries code and Scores.
    /// </summary>
    public class FetchFriendsWeekBattleScoreCmd : CitrusFramework.IProtocolMessageBase
    {
        public const int ID = 3001;

        public CitrusFramework.CmdCode code;
        public List<RankScore> Scores = new List<RankScore>();

        public int GetId()
        {
            return ID;
        }
    }
}
