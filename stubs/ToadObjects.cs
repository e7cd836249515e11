// Stand-in for the host program's object explorer objects, data adapters and connections: a
// plain stand-in over MariaDB (through MySqlConnector, connection string from DATACOMPARE_MYSQL).
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using MySqlConnector;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Trl;

namespace Quest.Toad.Trl
{
    public class TrlParser
    {
        public string Type { get; set; }
    }

    public interface ITrl
    {
        string Name { get; }
        string Description { get; }
        TrlParser Parser { get; }
    }

    /// <summary>Objects of the object explorer; as drag data, the objects dragged.</summary>
    public class TrlCollection : List<ITrl>, ITrlList
    {
        public TrlCollection GetTrls()
        {
            return this;
        }
    }

    public interface ITrlList
    {
        TrlCollection GetTrls();
    }

    public interface ITrlColumn
    {
        bool AllowNulls { get; }
        bool PrimaryKey { get; }
    }

    public interface ITrlColumnList
    {
        TrlCollection GetColumnTrls();
    }

    /// <summary>The data tab of a table or view: reads its rows.</summary>
    public class DataTabShowTrl : ITrl
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public TrlParser Parser { get; } = new TrlParser { Type = "Data" };
        public ToadConnection Connection { get; set; }

        /// <summary>The most rows an adapter reads; -1: all.</summary>
        public int ReadRows { get; set; }

        public ToadDataAdapter CreateAdapter(IDbConnection connection)
        {
            return new ToadDataAdapter(Connection, (MySqlConnection)connection, Name, ReadRows);
        }
    }

    public class ColumnTrl : ITrl, ITrlColumn
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public TrlParser Parser { get; } = new TrlParser { Type = "Column" };
        public bool AllowNulls { get; set; }
        public bool PrimaryKey { get; set; }
    }

    /// <summary>
    /// An object of the object explorer, read from the database: a table or view has a data tab
    /// and columns; another object (a procedure, say) has neither.
    /// </summary>
    public class DbObjectTrl : ITrl, ITrlList, ITrlColumnList
    {
        private readonly ToadConnection m_connection;

        public DbObjectTrl(ToadConnection connection, string name)
        {
            m_connection = connection;
            Name = name;
            Description = connection.Database + "." + name;
            Parser.Type = (string)Query(
                "SELECT TABLE_TYPE FROM information_schema.TABLES WHERE TABLE_SCHEMA = @schema AND TABLE_NAME = @name UNION ALL "
                + "SELECT ROUTINE_TYPE FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = @schema AND ROUTINE_NAME = @name",
                command => command.ExecuteScalar()) ?? throw new ArgumentException("No object " + Description + ".");
        }

        public string Name { get; }
        public string Description { get; }
        public TrlParser Parser { get; } = new TrlParser();

        public TrlCollection GetTrls()
        {
            var children = new TrlCollection();
            if (Parser.Type == "BASE TABLE" || Parser.Type == "VIEW")
            {
                children.Add(new DataTabShowTrl { Name = Name, Description = Description, Connection = m_connection });
            }
            return children;
        }

        public TrlCollection GetColumnTrls()
        {
            return Query("SELECT COLUMN_NAME, IS_NULLABLE, COLUMN_KEY FROM information_schema.COLUMNS "
                + "WHERE TABLE_SCHEMA = @schema AND TABLE_NAME = @name ORDER BY ORDINAL_POSITION", command =>
            {
                var columns = new TrlCollection();
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        columns.Add(new ColumnTrl { Name = reader.GetString(0), AllowNulls = reader.GetString(1) == "YES", PrimaryKey = reader.GetString(2) == "PRI" });
                    }
                }
                return columns;
            });
        }

        private T Query<T>(string sql, Func<MySqlCommand, T> read)
        {
            var connection = (MySqlConnection)m_connection.Db();
            try
            {
                var command = new MySqlCommand(sql, connection);
                command.Parameters.AddWithValue("@schema", m_connection.Database);
                command.Parameters.AddWithValue("@name", Name);
                return read(command);
            }
            finally
            {
                m_connection.Release(connection);
            }
        }
    }
}

namespace Quest.Toad.Db
{
    /// <summary>The host's connection to a database of the server that DATACOMPARE_MYSQL names.</summary>
    public class ToadConnection
    {
        public ToadConnection(string database)
        {
            Database = database;
        }

        public string Database { get; }

        public IDbConnection Db()
        {
            var builder = new MySqlConnectionStringBuilder(Environment.GetEnvironmentVariable("DATACOMPARE_MYSQL")) { Database = Database };
            var connection = new MySqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        public void Release(IDbConnection connection)
        {
            connection.Dispose();
        }
    }

    /// <summary>Reads a table's rows, at most a given number unless it is -1.</summary>
    public class ToadDataAdapter
    {
        private readonly MySqlConnection m_connection;
        private readonly string m_from;
        private readonly int m_rows;

        internal ToadDataAdapter(ToadConnection connection, MySqlConnection db, string table, int rows)
        {
            Connection = connection;
            m_connection = db;
            m_from = " FROM `" + connection.Database.Replace("`", "``") + "`.`" + table.Replace("`", "``") + "`";
            m_rows = rows;
        }

        public object Tag { get; set; }
        public ToadConnection Connection { get; }

        /// <summary>Raised, on the reading thread, when the rows are in.</summary>
        public event EventHandler Done;

        /// <summary>
        /// Reads the columns into the table now and the rows on another thread; the result then
        /// holds the table, or the error that stopped the reading.
        /// </summary>
        public void Fill(DataTable table, CommandResult result)
        {
            using (MySqlDataReader reader = new MySqlCommand("SELECT *" + m_from + " LIMIT 0", m_connection).ExecuteReader())
            {
                table.Load(reader);
            }
            var command = new MySqlCommand("SELECT *" + m_from + (m_rows == -1 ? string.Empty : " LIMIT @rows"), m_connection);
            command.Parameters.AddWithValue("@rows", m_rows);
            new Thread(() =>
            {
                try
                {
                    using (MySqlDataReader reader = command.ExecuteReader())
                    {
                        table.Load(reader);
                    }
                    result.Result = table;
                }
                catch (Exception ex)
                {
                    result.Result = ex;
                }
                Done?.Invoke(this, EventArgs.Empty);
            }) { IsBackground = true }.Start();
        }
    }
}
