using System.Collections.Generic;

namespace Atlantis.Core
{
    /// <summary>
    /// Each round a bat swaps with the block above it, unless that is a big block or a cell it
    /// covers; a bat in its column's top cell flies out of the board instead.
    /// </summary>
    public class CoreBatManager
    {
        private CoreBlockPan m_pan;

        public List<CoreBlock> BatBlocks = new List<CoreBlock>();
        public List<Coordinate> FliedCoords = new List<Coordinate>();
        // Destination cell to the cell its block comes from.
        public Dictionary<Coordinate, Coordinate> MovedPairs = new Dictionary<Coordinate, Coordinate>();

        public CoreBatManager(CoreBlockPan pan)
        {
            m_pan = pan;
        }

        public bool CheckMove()
        {
            Clear();
            BatBlocks = m_pan.FindBlocks(delegate(CoreBlock block) { return CoreDefine.IsBat(block.ID); });
            for(int i = 0; i < BatBlocks.Count; i++)
            {
                Coordinate from = BatBlocks[i].Coord;
                Coordinate above = new Coordinate(from.x, from.y + 1);
                if(!m_pan.IsValidCoord(above))
                {
                    FliedCoords.Add(from);
                }
                else if(m_pan[above] != null && !(m_pan[above] is CoreBigBlock) && !(m_pan[above] is CoreBlankBlock)
                    && !MovedPairs.ContainsKey(above) && !MovedPairs.ContainsKey(from))
                {
                    MovedPairs[above] = from;
                    MovedPairs[from] = above;
                }
            }
            return FliedCoords.Count > 0 || MovedPairs.Count > 0;
        }

        public void Clear()
        {
            FliedCoords.Clear();
            MovedPairs.Clear();
        }
    }
}
