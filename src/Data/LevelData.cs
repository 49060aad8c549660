using System.Collections.Generic;

namespace Atlantis
{
    public class LevelData
    {
        public int Id;
        /// <summary>
        /// The level's index, distinct from Id; scripted drops go by it.
        /// </summary>
        public int Index;
        /// <summary>
        /// 0: the pan config percentages decide the colours; else the team's colours, padded to this count.
        /// </summary>
        public int ColorCount;
        public LimitType LimitType;
        public List<CollectTarget> CollectTarget = new List<CollectTarget>();
        public List<CoordinateData> AvoidCoords = new List<CoordinateData>();
        public PanConfig PanConfig = new PanConfig();
        /// <summary>
        /// Moles kept on the board: when fewer are on it, one appears.
        /// </summary>
        public int MoleCount;
    }
}
