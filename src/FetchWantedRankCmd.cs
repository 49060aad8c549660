using System.Collections.Generic;

namespace Atlantis
{
    /// <summary>
    /// Fetches the wanted rank; the reply carries code, Scores and Index.
    /// </summary>
    public class FetchWantedRankCmd : CitrusFramework.IProtocolMessageBase
    {
        public const int ID = 3003;

        public CitrusFramework.CmdCode code;
        public List<RankScore> Scores = new List<RankScore>();
        public int Index;

        public int GetId()
        {
            return ID;
        }
    }
}
