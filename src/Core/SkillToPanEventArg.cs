using System;
using System.Collections.Generic;
using Atlantis.Battle;

namespace Atlantis.Core
{
    /// <summary>
    /// A skill cast onto the board. Target holds the characters a timed skill acts on. An enemy
    /// skill that the team shields leaves the board unchanged; in the exchange buff the changed
    /// blocks are collected instead of placed.
    /// </summary>
    public class SkillToPanEventArg : EventArgs
    {
        public SkillInfo Info = new SkillInfo();
        public List<BattleCharController> Target = new List<BattleCharController>();
        public bool IsInExchangeSkillBuff;
        public bool IsSkillBeSheilded;
    }
}
