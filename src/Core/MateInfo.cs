using System.Collections.Generic;

namespace Atlantis.Battle
{
    /// <summary>
    /// A team member: the block type it scores with, and for the leader the types its lead adds.
    /// </summary>
    public class MateInfo : CharInfo
    {
        public bool isLeader;
        public List<int> LeaderAddedType = new List<int>();
        public BlockType blockType;
    }
}
