using System.Collections.Generic;

namespace Atlantis
{
    /// <summary>
    /// Fetches the world week battle rank; the reply carries code and Scores.
    /// </summary>
    public class FetchWeekBattleRankCmd : CitrusFramework.IProtocolMessageBase
    {
        public const int ID = 3002;

        public CitrusFramework.CmdCode code;
        public List<RankScore> Scores = new List<RankScore>();

        public int GetId()
        {
            return ID;
        }
    }
}
