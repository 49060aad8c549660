/*
 * Turns each row of the BlockSkills table into a BlockSkillData when the manager is constructed
 * and keeps them by id for GetData. Enum cells go through ParseEnum, list cells through the row's
 * GetIntList and the centers cell through ParseCoords, so one malformed cell throws and stops the
 * whole load.
 */
using System;
using System.Collections.Generic;

namespace Atlantis
{
    public class BlockSkillDataManager : CitrusFramework.Singleton<BlockSkillDataManager>
    {
        private Dictionary<int, BlockSkillData> m_datas = new Dictionary<int, BlockSkillData>();

        public BlockSkillDataManager()
        {
            DataTable table = DataTable.Load("BlockSkills");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow row = table.Rows[i];
                BlockSkillData data = new BlockSkillData();
                data.Id = row.GetInt("id");
                data.SkillType = ParseEnum<BSType>(row["skillType"]);
                data.LastRound = row.GetInt("lastRound");
                data.ToType = row.GetIntList("toType");
                data.ToBuffType = row.GetInt("toBuffType");
                data.ToArg0 = row.GetInt("toArg0");
                data.ToArg1 = row.GetInt("toArg1");
                data.ToTargetType = ParseEnum<FindBlockMethods>(row["toTargetType"]);
                data.ToTargetArg0 = row.GetInt("toTargetArg0");
                data.ToTargetArg2 = ParseEnum<BlockSize>(row["toTargetArg2"]);
                // Only the value 1 counts as true; 0, 2 or any other number is false.
                data.ShouldFindAll = row.GetInt("shouldFindAll") == 1;
                data.PreferList = row.GetIntList("preferList");
                data.PreferType = ParseEnum<PreferType>(row["preferType"]);
                data.Centers = ParseCoords(row["centers"]);
                data.SkillArg = row.GetInt("skillArg");
                data.FlyName = row["flyName"];
                data.FlyEndEffect = row["flyEndEffect"];
                data.ProfileName = row["profileName"];
                // A later row with the same id replaces the earlier one.
                m_datas[data.Id] = data;
            }
        }

        /// <summary>
        /// Null when BlockSkills has no such id.
        /// </summary>
        public BlockSkillData GetData(int id)
        {
            BlockSkillData data;
            m_datas.TryGetValue(id, out data);
            return data;
        }

        /// <summary>
        /// An empty field gives the enum's first member.
        /// </summary>
        private static T ParseEnum<T>(string field) where T : struct
        {
            // Enum.Parse here is case-sensitive and also accepts a number string; an unknown name
            // throws ArgumentException.
            return field.Length == 0 ? default(T) : (T)Enum.Parse(typeof(T), field);
        }

        /// <summary>
        /// Cells written x:y, separated by '|'.
        /// </summary>
        private static List<Coordinate> ParseCoords(string field)
        {
            List<Coordinate> coords = new List<Coordinate>();
            // An empty field gives an empty list, never null.
            if (field.Length > 0)
            {
                string[] parts = field.Split('|');
                for (int i = 0; i < parts.Length; i++)
                {
                    string[] xy = parts[i].Split(':');
                    // "1:2|3:4" gives (1,2) and (3,4); a part without ':' throws
                    // IndexOutOfRangeException, a non-number throws FormatException, and parts
                    // after a second ':' are ignored.
                    coords.Add(new Coordinate(int.Parse(xy[0]), int.Parse(xy[1])));
                }
            }
            return coords;
        }
    }
}
