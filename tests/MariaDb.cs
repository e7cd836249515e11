/*
 * Gives each test a database of its own on the server named by the DATACOMPARE_MYSQL connection
 * string. The database is created with the test's setup SQL and dropped again on Dispose. Execute
 * opens a new connection for each call and runs the whole text as one command. Rows reads a table
 * back as text, and Dcp writes a project file that points at two such databases.
 */
using System;
using System.IO;
using System.Linq;
using MySqlConnector;

namespace Tests
{
    /// <summary>A database of its own on the test server that tests/run started, dropped on Dispose.</summary>
    internal sealed class MariaDb : IDisposable
    {
        public static readonly string Server = Environment.GetEnvironmentVariable("DATACOMPARE_MYSQL");

        public MariaDb(string sql)
        {
            // "dc_" plus the first 12 hex digits of a new Guid, so tests sharing one server get
            // different names.
            Name = "dc_" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // One command creates the database, switches to it and then runs the setup, so the
            // setup SQL needs no database prefix.
            Execute("CREATE DATABASE " + Name + "; USE " + Name + "; " + sql);
        }

        public string Name { get; }

        public void Execute(string sql)
        {
            // This connection string names no database, so callers that need one start their SQL
            // with USE.
            using (var connection = new MySqlConnection(Server))
            {
                connection.Open();
                new MySqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        /// <summary>The rows of a table, ordered by its first column, a line each.</summary>
        public string Rows(string table)
        {
            using (var connection = new MySqlConnection(Server + ";Database=" + Name))
            {
                connection.Open();
                var rows = new System.Data.DataTable();
                rows.Load(new MySqlCommand("SELECT * FROM " + table + " ORDER BY 1", connection).ExecuteReader());
                // Cells are joined by "|" and rows by "\n", with DBNull written as NULL, so two
                // tables can be compared as plain strings.
                return string.Join("\n", rows.Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray.Select(v => v is DBNull ? "NULL" : v))));
            }
        }

        public void Dispose()
        {
            Execute("DROP DATABASE " + Name);
        }

        /// <summary>A data compare project file comparing source with target.</summary>
        public static string Dcp(string folder, string source, string target, string pairs = "")
        {
            // Both sides use the same server alias; only CurrentDB tells source and target apart.
            string side = " ServerType=\"MySQL\" DBAlias=\"" + Server + "\" CurrentDB=\"";
            string path = Path.Combine(folder, Guid.NewGuid() + ".dcp");
            // pairs is inserted as raw XML after the Target element, inside the root.
            File.WriteAllText(path, "<DataCompareProject><Source" + side + source + "\"/><Target" + side + target + "\"/>" + pairs + "</DataCompareProject>");
            return path;
        }
    }
}
