using System.Collections.Generic;

namespace Atlantis
{
    /// <summary>
    /// A level's board: spawn weights and the cells it presets.
    /// </summary>
    public class PanConfig
    {
        /// <summary>
        /// Block id to spawn weight.
        /// </summary>
        public Dictionary<int, int> Percentages = new Dictionary<int, int>();
        /// <summary>
        /// Block id to weight for board generation; the buff 700004 instead gives a 0..100 chance.
        /// </summary>
        public Dictionary<int, int> GeneratePercents = new Dictionary<int, int>();
        /// <summary>
        /// Column x to block id to weight.
        /// </summary>
        public Dictionary<int, Dictionary<int, int>> DropPointData = new Dictionary<int, Dictionary<int, int>>();
        /// <summary>
        /// Collect block id to [total count, max on the board at once].
        /// </summary>
        public Dictionary<int, List<int>> CollectBlocks = new Dictionary<int, List<int>>();
        public Dictionary<Coordinate, int> Blocks = new Dictionary<Coordinate, int>();
        public Dictionary<Coordinate, int> PanBlocks = new Dictionary<Coordinate, int>();
        public Dictionary<Coordinate, int> Buffs = new Dictionary<Coordinate, int>();
        /// <summary>
        /// Cells the level leaves out of the board.
        /// </summary>
        public List<Coordinate> Holes = new List<Coordinate>();
        /// <summary>
        /// True when Blocks holds a bat.
        /// </summary>
        public bool IsLevelHadBat;
    }
}
