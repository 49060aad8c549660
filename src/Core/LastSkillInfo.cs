using System.Collections.Generic;

namespace Atlantis.Core
{
    /// <summary>
    /// A timed skill in force: the rounds it has left and the block types it has affected.
    /// </summary>
    public class LastSkillInfo
    {
        public BlockSkillData Skill;
        public int LastRound;
        public BSType Type;
        public List<BlockType> AffectTypes = new List<BlockType>();
    }
}
