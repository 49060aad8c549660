namespace Atlantis.Core
{
    /// <summary>
    /// Charges the team's skills: SkillCost is the number of blocks a skill costs, the configured
    /// SkillCostBlock until a SkillCost skill changes it.
    /// </summary>
    public class SkillSpawner
    {
        private int m_skillCost;

        public SkillSpawner()
        {
            m_skillCost = GameConfigDataManager.Instance.SkillCostBlock;
        }

        public int SkillCost
        {
            get
            {
                return m_skillCost;
            }
        }

        /// <summary>
        /// Sets the cost: a SkillCost skill sets its own, and its release sets the configured one
        /// back.
        /// </summary>
        public void ChangeSkillCost(int cost)
        {
            m_skillCost = cost;
        }
    }
}
