/*
 * Event arguments carrying the list of block types in the battle.
 */
using System.Collections.Generic;

namespace Atlantis
{
    public class OnBattleBlockTypeInitedArg : System.EventArgs
    {
        public List<BlockType> OnBattleBlockType = new List<BlockType>();
    }
}
