// Stand-in for System.Data.OleDb and the Access database engine (Microsoft.ACE.OLEDB.12.0), which
// work on Windows only. It holds just the members that Program.cs calls and hands the work to SQLite
// through Microsoft.Data.Sqlite: the file named by Data Source is the database, the password is not
// used.
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        /// <summary>
        /// Each schema collection as a query over SQLite's catalogue, then the result columns that
        /// the OLE DB restrictions apply to, in their order.
        /// </summary>
        private static readonly Dictionary<string, (string Query, string[] Restrictions)> Collections = new Dictionary<string, (string, string[])>(StringComparer.OrdinalIgnoreCase)
        {
            ["Tables"] = ("SELECT NULL AS TABLE_CATALOG, NULL AS TABLE_SCHEMA, name AS TABLE_NAME, CASE WHEN name LIKE 'sqlite!_%' ESCAPE '!' THEN 'SYSTEM TABLE' ELSE upper(type) END AS TABLE_TYPE FROM sqlite_master WHERE type IN ('table', 'view')",
                new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" }),
            ["Columns"] = ("SELECT NULL AS TABLE_CATALOG, NULL AS TABLE_SCHEMA, m.name AS TABLE_NAME, c.name AS COLUMN_NAME FROM sqlite_master AS m JOIN pragma_table_info(m.name) AS c WHERE m.type IN ('table', 'view')",
                new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME" }),
            ["Indexes"] = ("SELECT NULL AS TABLE_CATALOG, NULL AS TABLE_SCHEMA, m.name AS INDEX_NAME, 1 AS TYPE, m.tbl_name AS TABLE_NAME, c.name AS COLUMN_NAME FROM sqlite_master AS m JOIN pragma_index_info(m.name) AS c WHERE m.type = 'index'",
                new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "INDEX_NAME", "TYPE", "TABLE_NAME" }),
        };

        internal readonly SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder oleDb = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // ReadWrite without Create: as with Access, a missing file fails on Open.
            Sqlite = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = (string)oleDb["Data Source"], Mode = SqliteOpenMode.ReadWrite }.ToString());
        }

        public ConnectionState State => Sqlite.State;

        public void Open() => Sqlite.Open();

        public void Close() => Sqlite.Close();

        public void Dispose() => Sqlite.Dispose();

        /// <summary>
        /// A null restriction matches all; names match without regard to case, as in Access.
        /// </summary>
        public DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            (string query, string[] restrictions) = Collections[collectionName];
            using (SqliteCommand command = Sqlite.CreateCommand())
            {
                command.CommandText = "SELECT * FROM (" + query + ") WHERE 1 = 1";
                for (int i = 0; i < restrictionValues.Length; i++)
                {
                    if (restrictionValues[i] != null)
                    {
                        command.CommandText += $" AND {restrictions[i]} = $r{i} COLLATE NOCASE";
                        command.Parameters.AddWithValue("$r" + i, restrictionValues[i]);
                    }
                }
                DataTable schema = new DataTable(collectionName);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    schema.Load(reader);
                }
                return schema;
            }
        }
    }

    public class OleDbCommand : IDisposable
    {
        private readonly SqliteCommand command;

        /// <summary>
        /// The SQL runs as it stands, but for Access's counter column, which SQLite spells
        /// INTEGER PRIMARY KEY AUTOINCREMENT.
        /// </summary>
        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            command = new SqliteCommand(cmdText.Replace("AUTOINCREMENT PRIMARY KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", StringComparison.OrdinalIgnoreCase), connection.Sqlite);
        }

        public int ExecuteNonQuery() => command.ExecuteNonQuery();

        public void Dispose() => command.Dispose();
    }
}
