using System.Collections.Generic;

namespace Atlantis.Core
{
    public class CoreBigBlockManager
    {
        private CoreBlockPan m_pan;

        /// <summary>
        /// Each big block with the blank blocks on the other cells it covers.
        /// </summary>
        public Dictionary<CoreBigBlock, List<CoreBlankBlock>> BigBlocks = new Dictionary<CoreBigBlock, List<CoreBlankBlock>>();

        public CoreBigBlockManager(CoreBlockPan pan)
        {
            m_pan = pan;
        }

        /// <summary>
        /// Places the big block at its anchor and blanks on the rest of its Size x Size square.
        /// </summary>
        public void AddBigBlock(BlockInitArg arg)
        {
            CoreBigBlock bigBlock = new CoreBigBlock(arg);
            List<CoreBlankBlock> blanks = new List<CoreBlankBlock>();
            m_pan.PlaceBlock(bigBlock, arg.Coord);
            for(int dy = 0; dy < bigBlock.Data.Size; dy++)
            {
                for(int dx = 0; dx < bigBlock.Data.Size; dx++)
                {
                    Coordinate coord = new Coordinate(arg.Coord.x + dx, arg.Coord.y + dy);
                    if((dx != 0 || dy != 0) && m_pan.IsValidCoord(coord))
                    {
                        BlockInitArg blankArg = new BlockInitArg(m_pan);
                        blankArg.Id = CoreDefine.BLANK;
                        blankArg.Coord = coord;
                        CoreBlankBlock blank = new CoreBlankBlock(blankArg, bigBlock);
                        m_pan.PlaceBlock(blank, coord);
                        blanks.Add(blank);
                    }
                }
            }
            BigBlocks.Add(bigBlock, blanks);
        }

        /// <summary>
        /// Takes the big block and its blanks off the board and returns the cells they freed.
        /// </summary>
        public List<Coordinate> RemoveBigBlock(CoreBigBlock bigBlock)
        {
            List<Coordinate> coords = new List<Coordinate>();
            coords.Add(bigBlock.Coord);
            m_pan.PlaceBlock(null, bigBlock.Coord);
            List<CoreBlankBlock> blanks = BigBlocks[bigBlock];
            for(int i = 0; i < blanks.Count; i++)
            {
                coords.Add(blanks[i].Coord);
                m_pan.PlaceBlock(null, blanks[i].Coord);
            }
            BigBlocks.Remove(bigBlock);
            return coords;
        }

        /// <summary>
        /// The big block anchored at this cell, or null.
        /// </summary>
        public CoreBigBlock GetBigBlockByCoord(Coordinate coord)
        {
            foreach(CoreBigBlock bigBlock in BigBlocks.Keys)
            {
                if(bigBlock.Coord == coord)
                {
                    return bigBlock;
                }
            }
            return null;
        }

        /// <summary>
        /// The big block covering this cell, anchor or blank, or null.
        /// </summary>
        public CoreBigBlock GetBigBlockCovering(Coordinate coord)
        {
            CoreBlock block = m_pan[coord];
            if(block is CoreBlankBlock)
            {
                return ((CoreBlankBlock)block).BigBlock;
            }
            return block as CoreBigBlock;
        }

        public bool IsHadBigBlockInCoord(Coordinate coord)
        {
            return GetBigBlockByCoord(coord) != null;
        }
    }
}
