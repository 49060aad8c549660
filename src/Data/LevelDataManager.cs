/*
 * Reads every row of the Levels table into a LevelData when the manager is constructed, keyed by
 * level id for GetData. ReadLevel parses each text field through ReadEntries, which splits on '|'
 * and ':' into int arrays, and copies the numbers into the level's targets, avoided cells and
 * PanConfig. Values are written straight into dictionaries, so the last entry for a repeated key,
 * or the last row for a repeated level id, wins.
 */
using System;
using System.Collections.Generic;
using Atlantis.Core;

namespace Atlantis
{
    /// <summary>
    /// Levels from Resources/Levels. Inside a field '|' separates entries and ':' the parts of an
    /// entry: cells are "x:y", weights "id:weight", presets "x:y:id", drop points
    /// "column:id:weight", collect blocks "id:total:max", targets "type:count".
    /// </summary>
    public class LevelDataManager : CitrusFramework.Singleton<LevelDataManager>
    {
        private Dictionary<int, LevelData> m_datas = new Dictionary<int, LevelData>();

        public LevelDataManager()
        {
            DataTable table = DataTable.Load("Levels");
            for(int i = 0; i < table.Rows.Count; i++)
            {
                LevelData data = ReadLevel(table.Rows[i]);
                m_datas[data.Id] = data;
            }
        }

        /// <summary>
        /// Null when Levels has no such id.
        /// </summary>
        public LevelData GetData(int levelId)
        {
            LevelData data;
            m_datas.TryGetValue(levelId, out data);
            return data;
        }

        private static LevelData ReadLevel(DataRow row)
        {
            LevelData data = new LevelData();
            data.Id = row.GetInt("id");
            data.Index = row.GetInt("index");
            data.ColorCount = row.GetInt("colorCount");
            // limitType has no empty default: it must name a LimitType or Enum.Parse throws.
            data.LimitType = (LimitType)Enum.Parse(typeof(LimitType), row["limitType"]);
            data.MoleCount = row.GetInt("moleCount");

            foreach(int[] entry in ReadEntries(row["collectTarget"]))
            {
                CollectTarget target = new CollectTarget();
                // The first number is cast straight to CollectType, so "2:30" gives the
                // CollectType with value 2 and a count of 30.
                target.Type = (CollectType)entry[0];
                target.Count = entry[1];
                data.CollectTarget.Add(target);
            }

            foreach(int[] entry in ReadEntries(row["avoidCoords"]))
            {
                CoordinateData coord = new CoordinateData();
                coord.Coord = new Coordinate(entry[0], entry[1]);
                data.AvoidCoords.Add(coord);
            }

            PanConfig config = data.PanConfig;
            foreach(int[] entry in ReadEntries(row["percentages"]))
            {
                // "1:40|2:60" stores 40 under id 1 and 60 under id 2, kept as written rather than
                // scaled to a total.
                config.Percentages[entry[0]] = entry[1];
            }

            foreach(int[] entry in ReadEntries(row["generatePercents"]))
            {
                config.GeneratePercents[entry[0]] = entry[1];
            }

            foreach(int[] entry in ReadEntries(row["collectBlocks"]))
            {
                // "5:20:3" maps id 5 to the list [20, 3], total first, then max.
                config.CollectBlocks[entry[0]] = new List<int> { entry[1], entry[2] };
            }

            foreach(int[] entry in ReadEntries(row["dropPoints"]))
            {
                // Drop points group by column: "2:7:30|2:8:70" gives column 2 the map {7: 30, 8:
                // 70}; the inner map is made on the column's first entry.
                if(!config.DropPointData.ContainsKey(entry[0]))
                {
                    config.DropPointData[entry[0]] = new Dictionary<int, int>();
                }
                config.DropPointData[entry[0]][entry[1]] = entry[2];
            }

            // Each cell entry is x:y:id; a repeated cell keeps the last id.
            ReadCells(row["blocks"], config.Blocks);
            ReadCells(row["panBlocks"], config.PanBlocks);
            ReadCells(row["buffs"], config.Buffs);

            foreach(int[] entry in ReadEntries(row["holes"]))
            {
                config.Holes.Add(new Coordinate(entry[0], entry[1]));
            }

            // Only Blocks is checked for bats; PanBlocks and Buffs never set IsLevelHadBat.
            foreach(int id in config.Blocks.Values)
            {
                if(CoreDefine.IsBat(id))
                {
                    config.IsLevelHadBat = true;
                }
            }

            return data;
        }

        private static void ReadCells(string field, Dictionary<Coordinate, int> cells)
        {
            foreach(int[] entry in ReadEntries(field))
            {
                cells[new Coordinate(entry[0], entry[1])] = entry[2];
            }
        }

        /// <summary>
        /// "1:5|2:10" gives [[1,5],[2,10]]; each array has as many ints as its entry has parts, so
        /// a caller reading a fixed index throws IndexOutOfRangeException on a shorter entry. An
        /// empty field gives an empty list; a non-number part throws FormatException.
        /// </summary>
        private static List<int[]> ReadEntries(string field)
        {
            List<int[]> entries = new List<int[]>();
            if(field.Length == 0)
            {
                return entries;
            }

            string[] items = field.Split('|');
            for(int i = 0; i < items.Length; i++)
            {
                string[] parts = items[i].Split(':');
                int[] entry = new int[parts.Length];
                for(int j = 0; j < parts.Length; j++)
                {
                    entry[j] = int.Parse(parts[j]);
                }
                entries.Add(entry);
            }
            return entries;
        }
    }
}
