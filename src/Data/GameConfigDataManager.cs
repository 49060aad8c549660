using System.Collections.Generic;

namespace Atlantis
{
    /// <summary>
    /// Game settings from Resources/GameConfig, a table of key,value rows.
    /// </summary>
    public class GameConfigDataManager : CitrusFramework.Singleton<GameConfigDataManager>
    {

        /// <summary>
        /// Difficulty relief runs on every this-many-th failure; never 0.
        /// </summary>
        public int FailCountBeforeAdjust;
        /// <summary>
        /// The spawn weight that difficulty relief caps a colour at.
        /// </summary>
        public int FailMinPercentage;
        /// <summary>
        /// The skill cost restored when a SkillCost skill is released.
        /// </summary>
        public int SkillCostBlock;

        public GameConfigDataManager()
        {
            Dictionary<string, int> values = new Dictionary<string, int>();
            DataTable table = DataTable.Load("GameConfig");
            for(int i = 0; i < table.Rows.Count; i++)
            {
                DataRow row = table.Rows[i];
                values[row["key"]] = row.GetInt("value");
            }

            FailCountBeforeAdjust = values["FailCountBeforeAdjust"];
            FailMinPercentage = values["FailMinPercentage"];
            SkillCostBlock = values["SkillCostBlock"];
        }
    }
}
