using UnityEngine;
using Atlantis.Battle;

namespace Atlantis.Core
{
    /// <summary>
    /// The skill a character casts: which skill, where its effect starts (world space) and who
    /// casts it.
    /// </summary>
    public class SkillInfo
    {
        public int SkillID;
        public Vector3 Pos;
        public BattleCharController Controller;
    }
}
