/*
 * Builds a lookup from block id to BlockInstanceData out of the Blocks table when the manager is
 * constructed, adding cached sprite names from a second table made from BuildinBlockCacheData.
 * After construction GetData reads only the dictionary and never touches either table again.
 */
using System;
using System.Collections.Generic;

namespace Atlantis
{
    public class BlockInstanceDataManager : CitrusFramework.Singleton<BlockInstanceDataManager>
    {
        private Dictionary<int, BlockInstanceData> m_datas = new Dictionary<int, BlockInstanceData>();

        public BlockInstanceDataManager()
        {
            DataTable table = DataTable.Load("Blocks");
            DataTable cache = new DataTable(new BuildinBlockCacheData().BlockCacheData);
            for(int i = 0; i < table.Rows.Count; i++)
            {
                DataRow row = table.Rows[i];
                BlockInstanceData data = new BlockInstanceData();
                data.Id = row.GetInt("id");
                data.Name = row["name"];
                data.Prefab = row["prefab"];
                string match = row["match"];
                // An empty match cell gives MatchType.None; any other text must be a MatchType
                // name, or Enum.Parse throws and construction fails.
                data.MatchData.MatchType = match.Length == 0 ? MatchType.None : (MatchType)Enum.Parse(typeof(MatchType), match);
                data.Size = row.GetInt("size");
                data.Life = row.GetInt("life");
                DataRow cacheRow = cache.GetRow(data.Id);
                // Blocks with no cache row, or an empty CacheSprite cell, keep CacheSprites as
                // BlockInstanceData starts it; "a|b" gives two sprite names.
                if(cacheRow != null && cacheRow["CacheSprite"].Length > 0)
                {
                    data.CacheSprites = cacheRow["CacheSprite"].Split('|');
                }
                // A repeated id replaces the earlier row.
                m_datas[data.Id] = data;
            }
        }

        /// <summary>
        /// Null when Blocks has no such id.
        /// </summary>
        public BlockInstanceData GetData(int id)
        {
            BlockInstanceData data;
            m_datas.TryGetValue(id, out data);
            return data;
        }
    }
}
