/*
 * Loads the Skills table into a dictionary keyed by skill id when the manager is constructed, and
 * GetData reads only that dictionary; a repeated id keeps the last row.
 */
using System;
using System.Collections.Generic;

namespace Atlantis
{
    public class SkillDataManager : CitrusFramework.Singleton<SkillDataManager>
    {
        private Dictionary<int, SkillData> m_datas = new Dictionary<int, SkillData>();

        public SkillDataManager()
        {
            DataTable table = DataTable.Load("Skills");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow row = table.Rows[i];
                SkillData data = new SkillData();
                data.Id = row.GetInt("id");
                // type must name a SkillType exactly; an empty or unknown cell makes Enum.Parse
                // throw and the whole load fail.
                data.Type = (SkillType)Enum.Parse(typeof(SkillType), row["type"]);
                data.TypeArg1 = row.GetInt("typeArg1");
                m_datas[data.Id] = data;
            }
        }

        /// <summary>
        /// Null when Skills has no such id.
        /// </summary>
        public SkillData GetData(int id)
        {
            SkillData data;
            m_datas.TryGetValue(id, out data);
            return data;
        }
    }
}
