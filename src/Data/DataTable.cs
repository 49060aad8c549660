using System.Collections.Generic;
using UnityEngine;

namespace Atlantis
{
    /// <summary>
    /// Reads the built-in table format: the first row is the header naming the columns, '^' or a
    /// line break ends a row and fields split on ',' only, so '"' and '|' stay inside a field for
    /// its user to split. Rows are found by the id in their first column.
    /// </summary>
    public class DataTable
    {
        private List<string> m_header = new List<string>();
        private List<DataRow> m_rows = new List<DataRow>();
        private Dictionary<int, DataRow> m_rowsById = new Dictionary<int, DataRow>();

        public DataTable(string text)
        {
            string[] lines = text.Split(new char[] { '^', '\n' });
            for(int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if(line.Length == 0)
                {
                    continue;
                }

                string[] fields = line.Split(',');
                if(m_header.Count == 0)
                {
                    m_header.AddRange(fields);
                    continue;
                }

                DataRow row = new DataRow(this, fields);
                m_rows.Add(row);
                int id;
                if(int.TryParse(fields[0], out id))
                {
                    m_rowsById[id] = row;
                }
            }
        }

        /// <summary>
        /// Reads Resources/path through the engine's resource loader.
        /// </summary>
        public static DataTable Load(string path)
        {
            return new DataTable(Resources.Load<TextAsset>(path).text);
        }

        public List<string> Header
        {
            get
            {
                return m_header;
            }
        }

        public List<DataRow> Rows
        {
            get
            {
                return m_rows;
            }
        }

        /// <summary>
        /// Null when no row has this id.
        /// </summary>
        public DataRow GetRow(int id)
        {
            DataRow row;
            m_rowsById.TryGetValue(id, out row);
            return row;
        }

        public int ColumnIndex(string column)
        {
            return m_header.IndexOf(column);
        }
    }

    public class DataRow
    {
        private DataTable m_table;
        private string[] m_fields;

        public DataRow(DataTable table, string[] fields)
        {
            m_table = table;
            m_fields = fields;
        }

        public int Count
        {
            get
            {
                return m_fields.Length;
            }
        }

        /// <summary>
        /// The field under the header's column; empty when the row is short of it.
        /// </summary>
        public string this[string column]
        {
            get
            {
                int index = m_table.ColumnIndex(column);
                return index >= 0 && index < m_fields.Length ? m_fields[index] : "";
            }
        }

        /// <summary>
        /// An empty field reads as 0.
        /// </summary>
        public int GetInt(string column)
        {
            string field = this[column];
            return field.Length == 0 ? 0 : int.Parse(field);
        }

        /// <summary>
        /// A '|'-separated list of ints; empty field gives an empty list.
        /// </summary>
        public List<int> GetIntList(string column)
        {
            List<int> list = new List<int>();
            string field = this[column];
            if(field.Length > 0)
            {
                string[] parts = field.Split('|');
                for(int i = 0; i < parts.Length; i++)
                {
                    list.Add(int.Parse(parts[i]));
                }
            }
            return list;
        }
    }
}
