using System.Collections.Generic;

namespace Atlantis.Core
{
    /// <summary>
    /// The score by colour. A block scores BLOCKSCORE for its colour; every Decrease in force on a
    /// colour halves that once more, and each Add takes one Decrease back. Decreases are counted,
    /// so the same colour decreased twice needs two Adds to score fully again.
    /// </summary>
    public class CoreCounter
    {
        public const int BLOCKSCORE = 100;

        private Dictionary<MatchType, int> m_scores = new Dictionary<MatchType, int>();
        private Dictionary<MatchType, int> m_decreases = new Dictionary<MatchType, int>();

        /// <summary>
        /// Adds one block's score to its colour; a block missing from the data scores nothing.
        /// </summary>
        public void AddBlock(int blockId)
        {
            BlockInstanceData data = BlockInstanceDataManager.Instance.GetData(blockId);
            if (data == null)
            {
                return;
            }

            MatchType matchType = data.MatchData.MatchType;
            m_scores[matchType] = GetScore(matchType) + GetBlockScore(matchType);
        }

        public void ChangeScoreState(MatchType matchType, ScoreChangeType type)
        {
            int decreases = GetDecreases(matchType);
            if (type == ScoreChangeType.Decrease)
            {
                m_decreases[matchType] = decreases + 1;
            }
            else if (decreases > 0)
            {
                m_decreases[matchType] = decreases - 1;
            }
        }

        public int GetScore(MatchType matchType)
        {
            int score;
            m_scores.TryGetValue(matchType, out score);
            return score;
        }

        /// <summary>
        /// What one block of this colour scores now.
        /// </summary>
        public int GetBlockScore(MatchType matchType)
        {
            return BLOCKSCORE >> GetDecreases(matchType);
        }

        private int GetDecreases(MatchType matchType)
        {
            int decreases;
            m_decreases.TryGetValue(matchType, out decreases);
            return decreases;
        }
    }
}
