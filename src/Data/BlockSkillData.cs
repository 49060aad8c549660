using System.Collections.Generic;

namespace Atlantis
{
    /// <summary>
    /// What a Block skill does on the board, one row of Resources/BlockSkills.
    /// </summary>
    public class BlockSkillData
    {
        public int Id;
        public BSType SkillType;
        /// <summary>
        /// DeScore and SkillCost: the rounds the effect lasts after the one it is cast in.
        /// </summary>
        public int LastRound;

        /// <summary>
        /// The types to turn cells into (one is picked); AddLife and TriggerEnergy name their target kind.
        /// </summary>
        public List<int> ToType = new List<int>();
        public int ToBuffType;
        /// <summary>
        /// Add tiles: ToArg0 is the time an add-time tile gives, ToArg1 the moves an add-move
        /// tile gives. SkillCost: ToArg0 is the cost set.
        /// </summary>
        public int ToArg0;
        public int ToArg1;

        public FindBlockMethods ToTargetType;
        /// <summary>
        /// The count of cells, or a square's radius.
        /// </summary>
        public int ToTargetArg0;
        public BlockSize ToTargetArg2;
        public bool ShouldFindAll;
        /// <summary>
        /// Types whose cells are picked first, one pick per entry; 0 stands for any cell.
        /// </summary>
        public List<int> PreferList = new List<int>();
        public PreferType PreferType;
        public List<Coordinate> Centers = new List<Coordinate>();

        /// <summary>
        /// Eliminate: 1 makes it a skill elimination. AddLife: the life added.
        /// </summary>
        public int SkillArg;

        public string FlyName;
        public string FlyEndEffect;
        public string ProfileName;
    }
}
