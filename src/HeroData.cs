using System.Collections.Generic;

namespace Atlantis
{
    public class HeroData
    {
        // The block colours the hero brings to the board.
        public List<BlockType> AllBlockType = new List<BlockType>();
    }
}
