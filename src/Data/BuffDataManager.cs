using System.Collections.Generic;
using System.Globalization;

namespace Atlantis
{
    /// <summary>
    /// Block buffs from BuildinBlockBuffData; each buff's fx column is an id of BuildinBlockEffectData.
    /// </summary>
    public class BuffDataManager : CitrusFramework.Singleton<BuffDataManager>
    {
        private Dictionary<int, BuffData> m_datas = new Dictionary<int, BuffData>();

        public BuffDataManager()
        {
            DataTable effects = new DataTable(new BuildinBlockEffectData().BlockEffectData);
            // The effect table's headers are Chinese: column 2 is the elimination effect, 3 its time.
            string fxColumn = effects.Header[2];
            string timeColumn = effects.Header[3];

            DataTable buffs = new DataTable(new BuildinBlockBuffData().BlockBuffData);
            for(int i = 0; i < buffs.Rows.Count; i++)
            {
                DataRow row = buffs.Rows[i];
                BuffData data = new BuffData();
                data.Id = row.GetInt("id");
                data.Name = row["name"];

                DataRow effectRow = effects.GetRow(row.GetInt("fx"));
                if(effectRow != null)
                {
                    EffectData effect = new EffectData();
                    effect.Id = row.GetInt("fx");
                    effect.EliminateFx = effectRow[fxColumn];
                    string time = effectRow[timeColumn];
                    effect.EliminateTime = time.Length == 0 ? 0f : float.Parse(time, CultureInfo.InvariantCulture);
                    data.EffectData = effect;
                }

                m_datas[data.Id] = data;
            }
        }

        /// <summary>
        /// Null when the buff table has no such id.
        /// </summary>
        public BuffData GetData(int buffId)
        {
            BuffData data;
            m_datas.TryGetValue(buffId, out data);
            return data;
        }
    }
}
