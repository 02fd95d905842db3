// Stand-in for the project object database behind the LPBObjectDBAccessLib COM library: the tables of one
// project held in memory. A database is published under the source it is opened with (the path of the
// project's PROJ.MDB, or the connection string of an SQL project) and then served by PBObjectDBAccess.
using System;
using System.Collections.Generic;

namespace LPBObjectDBAccessLib
{
    /// <summary>
    /// Rows are stored as the access interfaces return them. Tables and columns (key = the column a query selects on):
    /// CONFIGURATION [0] id, [1] name;
    /// RESOURCE [0] id, [1] name, [2] configuration id (key);
    /// HW_COMP [0] id, [1] name, [2] configuration id (key), [3] board type;
    /// CFG_SHM [0] configuration id (key), [1] shared memory number, [2] id, [3] name, [4] kind;
    /// GLOBAL_VAR [0] id, [1] name, [2] shared memory name, [3] configuration id (key);
    /// GLOBAL_VAR_INST [0] instance name, [1] global variable id (key), [2] id, [3] path, [4] data type name;
    /// DATATYPE [0] name (key), [1] id, [2] kind, [3] byte size;
    /// DATATYPE_VAR [0] data type name (key), [1] member name, [2] id, [3] position, [4] dimension ("[0..7]" or ""), [5] member data type;
    /// VARIABLE [0] name, [1..2] -, [3] unit, [4..13] -, [14] description, [15..16] -, [17] description id;
    /// LANGUAGE [0] name;
    /// COM_DATA_DESCR_LANG [0] description id, [1] text, [2] language (key).
    /// </summary>
    public class PBObjectDatabase
    {
        private static readonly Dictionary<string, PBObjectDatabase> s_published =
            new Dictionary<string, PBObjectDatabase>(StringComparer.OrdinalIgnoreCase);

        private readonly Dictionary<string, List<object[]>> m_tables =
            new Dictionary<string, List<object[]>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Makes the database the one opened under this source; null withdraws it.</summary>
        public static void Publish(string source, PBObjectDatabase database)
        {
            lock (s_published)
            {
                if (database == null)
                    s_published.Remove(source.Trim());
                else
                    s_published[source.Trim()] = database;
            }
        }

        internal static PBObjectDatabase Find(string source)
        {
            PBObjectDatabase database;
            lock (s_published)
                s_published.TryGetValue((source ?? "").Trim(), out database);
            return database;
        }

        public void AddRow(string table, params object[] row)
        {
            lock (m_tables)
            {
                List<object[]> rows;
                if (!m_tables.TryGetValue(table, out rows))
                    m_tables[table] = rows = new List<object[]>();
                rows.Add(row);
            }
        }

        /// <summary>The rows whose key column equals the key (all rows when keyColumn is negative), as a rows-first array.</summary>
        internal object[,] Select(string table, int keyColumn, object key)
        {
            List<object[]> found = new List<object[]>();
            int columns = 0;
            lock (m_tables)
            {
                List<object[]> rows;
                if (m_tables.TryGetValue(table, out rows))
                    foreach (object[] row in rows)
                        if (keyColumn < 0 || (keyColumn < row.Length && Equals(row[keyColumn], key)))
                        {
                            found.Add(row);
                            columns = Math.Max(columns, row.Length);
                        }
            }
            object[,] result = new object[found.Count, columns];
            for (int r = 0; r < found.Count; r++)
                for (int c = 0; c < found[r].Length; c++)
                    result[r, c] = found[r][c];
            return result;
        }
    }
}
