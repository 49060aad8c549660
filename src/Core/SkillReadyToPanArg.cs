using System;

namespace Atlantis.Core
{
    /// <summary>
    /// A skill about to be cast, announced so the board can telegraph its cells.
    /// </summary>
    public class SkillReadyToPanArg : EventArgs
    {
        public SkillData skill;
    }
}
