// Stand-in for the data compare engine's project layer (the maker's library): a small working
// replacement with only the members the plug-in calls. It compares in-memory tables and MySQL
// tables on MariaDB (through MySqlConnector); the other servers cannot be had here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using MySqlConnector;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;
using Quest.DataCompare.UI;
using Quest.Toad.Editor;

namespace Quest.DataCompare.PL.Enumerators
{
    public enum ServerType { MsSql, Oracle, DB2, MySQL, LocalStorage, Sybase, TableDataCompareView }
}

namespace Quest.DataCompare.PL.DataCompareOptions
{
    public enum TranType { None, NStatement, SingleTransaction }
    public enum RowsScriptType { AllRows, LimitRows }

    public class SynchOptions
    {
        public bool IgnoreIdentity { get; set; }
        public bool SchemaQualify { get; set; }
        public bool ScriptUseDatabase { get; set; }
        public bool ScriptHeader { get; set; }
        public bool DisableTriggers { get; set; }
        public bool DropCreatePrimaryKeysIndexesUniqueConstraints { get; set; }
        public TranType TransactionType { get; set; }
        public int NStatements { get; set; }
        public RowsScriptType ExtractionType { get; set; }
        public int ExtractionNumber { get; set; }
        [Browsable(false)]
        public string ScriptFilename { get; set; }
    }

    public class ComparisionOptions
    {
        [Description("Compare text values without regard to case.")]
        public bool IgnoreCase { get; set; }
    }
}

namespace Quest.DataCompare.PL.CommonThings
{
    public class CompareTypesOptions
    {
        [Description("Compare text values without their trailing spaces.")]
        public bool TrimTrailingSpaces { get; set; }
    }
}

namespace Quest.DataCompare.PL.Progress
{
    public class CommandProgress
    {
    }
}

namespace Quest.DataCompare.PL.Helpers
{
    public static class ResStrHelper
    {
        private static readonly Dictionary<string, string> s_strings = new Dictionary<string, string>
        {
            ["ExtractData_IOError"] = "The data script could not be written."
        };

        public static string GetResString(string key)
        {
            return s_strings[key];
        }
    }
}

namespace Quest.DataCompare.PL
{
    public delegate TAPLRoot NewITAPLRootHandler();
    public delegate ConnectParams NewConnectHandler();

    public class ConnectParams
    {
        public ServerType ServerType { get; set; }
        public string DBAlias { get; set; }
        public string CurrentDB { get; set; }
    }

    /// <summary>The engine's platform root.</summary>
    public class TAPLRoot
    {
    }

    public class Factory
    {
        private static readonly Factory s_instance = new Factory();

        public static Factory Instance()
        {
            return s_instance;
        }

        public TAPLRoot CreatePLRoot()
        {
            return new TAPLRoot();
        }
    }

    public class ServerConnection
    {
        internal ConnectParams Params = new ConnectParams();
        private MySqlConnection m_connection;

        public void SetConnectionOptions(ConnectParams connectParams)
        {
            Params = connectParams;
        }

        /// <summary>The open connection to CurrentDB; for MySQL, DBAlias is the connection string without a database.</summary>
        internal MySqlConnection Open()
        {
            if (Params.ServerType != ServerType.MySQL)
            {
                throw DataCompareServer.NotAvailable(Params.ServerType);
            }
            if (m_connection == null)
            {
                var connection = new MySqlConnection(new MySqlConnectionStringBuilder(Params.DBAlias) { Database = Params.CurrentDB }.ConnectionString);
                connection.Open();
                m_connection = connection;
            }
            return m_connection;
        }

        public void Disconnect()
        {
            m_connection?.Dispose();
            m_connection = null;
        }
    }

    /// <summary>One side of a compare: its connection, its tables and their rows.</summary>
    public class DataCompareServer
    {
        internal DataCompareServer(ServerType serverType)
        {
            ServerType = serverType;
        }

        public ServerType ServerType { get; }
        public ServerConnection Connection { get; } = new ServerConnection();

        /// <summary>For TableDataCompareView: the table, the event set once its rows are in, and the result of reading them.</summary>
        public object[] ExtraParameters { get; set; }

        internal List<DatabaseObject> Objects = new List<DatabaseObject>();

        internal static Exception NotAvailable(ServerType serverType)
        {
            return new NotSupportedException(serverType + " servers cannot be had here: only MySQL and TableDataCompareView.");
        }

        /// <summary>Reads the tables and their columns.</summary>
        internal void RefreshSchema()
        {
            if (ServerType == ServerType.TableDataCompareView)
            {
                Objects = new List<DatabaseObject> { DatabaseObject.FromTable((DataTable)ExtraParameters[0]) };
                return;
            }
            var objects = new Dictionary<string, DatabaseObject>();
            const string sql = "SELECT TABLE_NAME, COLUMN_NAME, COLUMN_KEY, EXTRA FROM information_schema.COLUMNS"
                + " WHERE TABLE_SCHEMA = @schema ORDER BY TABLE_NAME, ORDINAL_POSITION";
            using (var command = new MySqlCommand(sql, Connection.Open()))
            {
                command.Parameters.AddWithValue("@schema", Connection.Params.CurrentDB);
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!objects.TryGetValue(reader.GetString(0), out DatabaseObject table))
                        {
                            objects[reader.GetString(0)] = table = new DatabaseObject { OwnerName = Connection.Params.CurrentDB, Name = reader.GetString(0) };
                        }
                        table.Columns.Add(new DatabaseColumn
                        {
                            Name = reader.GetString(1), IsKey = reader.GetString(2) == "PRI", IsIdentity = reader.GetString(3).Contains("auto_increment")
                        });
                    }
                }
            }
            Objects = objects.Values.ToList();
        }

        /// <summary>Reads the rows of a table; a database applies the filter and the row limit (-1: none).</summary>
        internal DataTable ReadRows(DatabaseObject table, string filter, int rowLimit)
        {
            if (ServerType == ServerType.TableDataCompareView)
            {
                (ExtraParameters[1] as WaitHandle)?.WaitOne();
                if ((ExtraParameters[2] as CommandResult)?.Result is Exception error)
                {
                    throw new InvalidOperationException("Reading the rows of " + table.Name + " failed: " + error.Message, error);
                }
                return table.Table;
            }
            string sql = "SELECT * FROM " + Quote(table.OwnerName) + "." + Quote(table.Name)
                + (string.IsNullOrEmpty(filter) ? string.Empty : " WHERE " + filter) + (rowLimit == -1 ? string.Empty : " LIMIT @limit");
            using (var command = new MySqlCommand(sql, Connection.Open()))
            {
                command.Parameters.AddWithValue("@limit", rowLimit);
                var rows = new DataTable();
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    rows.Load(reader);
                }
                return rows;
            }
        }

        internal static string Quote(string name)
        {
            return "`" + name.Replace("`", "``") + "`";
        }

        public override string ToString()
        {
            return string.IsNullOrWhiteSpace(Connection.Params.CurrentDB) ? Connection.Params.DBAlias : Connection.Params.CurrentDB;
        }
    }

    public class DatabaseColumn
    {
        public string Name { get; set; }
        public bool IsKey { get; set; }
        public bool IsIdentity { get; set; }
    }

    public class DatabaseObject
    {
        internal DataTable Table;

        public string OwnerName { get; set; }
        public string Name { get; set; }
        public List<DatabaseColumn> Columns { get; } = new List<DatabaseColumn>();

        /// <summary>An in-memory table; its key is DataTable.PrimaryKey or the columns marked IsPrimaryKey.</summary>
        internal static DatabaseObject FromTable(DataTable table)
        {
            var result = new DatabaseObject { Name = table.TableName, Table = table };
            foreach (DataColumn column in table.Columns)
            {
                bool key = Array.IndexOf(table.PrimaryKey, column) >= 0 || true.Equals(column.ExtendedProperties["IsPrimaryKey"]);
                result.Columns.Add(new DatabaseColumn { Name = column.ColumnName, IsKey = key, IsIdentity = column.AutoIncrement });
            }
            return result;
        }
    }

    public class ColumnPair
    {
        public DatabaseColumn Source { get; set; }
        public DatabaseColumn Target { get; set; }
        public bool IsKey { get; set; }
    }

    public class ObjectWithColumnsPair
    {
        public DatabaseObject Source { get; set; }
        public DatabaseObject Target { get; set; }
        public List<ColumnPair> Columns { get; } = new List<ColumnPair>();

        /// <summary>Maps the columns of the same name; a key column on either side is a key.</summary>
        public void AutoMapColumns()
        {
            Columns.Clear();
            foreach (DatabaseColumn column in Source.Columns)
            {
                DatabaseColumn target = Target.Columns.Find(c => string.Equals(c.Name, column.Name, StringComparison.OrdinalIgnoreCase));
                if (target != null)
                {
                    Columns.Add(new ColumnPair { Source = column, Target = target, IsKey = column.IsKey || target.IsKey });
                }
            }
        }
    }

    public class DiffRow
    {
        public DataRow Source { get; set; }
        public DataRow Target { get; set; }
        public bool Checked { get; set; }
    }

    public class DataRowSet : List<DiffRow>
    {
        public void CheckAll(bool check)
        {
            ForEach(row => row.Checked = check);
        }
    }

    /// <summary>The rows of a compare: only in the source, different, only in the target, equal.</summary>
    public class DataDiff
    {
        public DataRowSet Source { get; } = new DataRowSet();
        public DataRowSet Different { get; } = new DataRowSet();
        public DataRowSet Target { get; } = new DataRowSet();
        public DataRowSet Equal { get; } = new DataRowSet();
    }

    public class TAPairObjectWithColumns : ObjectWithColumnsPair
    {
        public string CustomFilterTarget { get; set; }
        public bool NeedCompare { get; set; } = true;
        public DataDiff DataDiff { get; private set; }

        /// <summary>
        /// Reads both sides' rows, matches them on the key columns (on every mapped column when
        /// none is a key) and sorts them into the four sets.
        /// </summary>
        internal WizardResults Compare(DataCompareProject project, int rowLimit)
        {
            DataTable source = project.SourceServer.ReadRows(Source, null, rowLimit);
            DataTable target = project.TargetServer.ReadRows(Target, CustomFilterTarget, rowLimit);
            List<ColumnPair> keys = Columns.FindAll(c => c.IsKey);
            keys = keys.Count > 0 ? keys : Columns;
            var pending = target.Rows.Cast<DataRow>().GroupBy(row => Key(row, keys, false))
                .ToDictionary(rows => rows.Key, rows => new Queue<DataRow>(rows));
            DataDiff = new DataDiff();
            foreach (DataRow row in source.Rows)
            {
                if (pending.TryGetValue(Key(row, keys, true), out Queue<DataRow> matches) && matches.Count > 0)
                {
                    var match = new DiffRow { Source = row, Target = matches.Dequeue() };
                    (Key(row, Columns, true) == Key(match.Target, Columns, false) ? DataDiff.Equal : DataDiff.Different).Add(match);
                }
                else
                {
                    DataDiff.Source.Add(new DiffRow { Source = row });
                }
            }
            DataDiff.Target.AddRange(pending.Values.SelectMany(rows => rows).Select(row => new DiffRow { Target = row }));
            return new WizardResults
            {
                SourceName = Source.Name, TargetName = Target.Name, SourceOnly = DataDiff.Source.Count,
                Different = DataDiff.Different.Count, TargetOnly = DataDiff.Target.Count, Equal = DataDiff.Equal.Count
            };
        }

        private static string Key(DataRow row, List<ColumnPair> columns, bool source)
        {
            return string.Join("\u0001", columns.Select(c => Normalize(row[(source ? c.Source : c.Target).Name])));
        }

        /// <summary>Whether the value is of an integer or decimal type.</summary>
        internal static bool IsNumber(object value)
        {
            TypeCode type = Type.GetTypeCode(value.GetType());
            return type >= TypeCode.SByte && type <= TypeCode.Decimal;
        }

        /// <summary>A value as it is compared: numbers by value, text under the compare options.</summary>
        internal static string Normalize(object value)
        {
            Options options = Options.Instance;
            switch (value)
            {
                case null:
                case DBNull _:
                    return "\u0000";
                case string text:
                    text = options.TypesCompareOptions.TrimTrailingSpaces ? text.TrimEnd(' ') : text;
                    return options.CompareSettings.IgnoreCase ? text.ToUpperInvariant() : text;
                case float _:
                case double _:
                    return Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture);
                case DateTime time:
                    return time.ToString("o");
                case byte[] bytes:
                    return Convert.ToBase64String(bytes);
                case IConvertible number when IsNumber(value):
                    return number.ToDecimal(CultureInfo.InvariantCulture).ToString("0.############################", CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }

    public class WizardResults
    {
        public string SourceName { get; set; }
        public string TargetName { get; set; }
        public int SourceOnly { get; set; }
        public int Different { get; set; }
        public int TargetOnly { get; set; }
        public int Equal { get; set; }
    }

    /// <summary>What a generated script holds and what of it was copied.</summary>
    public class ScriptKeeper
    {
        internal string FileName;

        /// <summary>The bytes of the script copied into the stream.</summary>
        public long PositionToLoad { get; set; }

        /// <summary>The statements written into the script.</summary>
        public int StatementsToBeLoaded { get; set; }

        /// <summary>Deletes the script file if it is still there.</summary>
        public void DeleteScriptFile(bool a, bool b)
        {
            if (File.Exists(FileName))
            {
                File.Delete(FileName);
            }
        }
    }

    public class PLFasade
    {
        private readonly DataCompareProject m_project;

        internal PLFasade(DataCompareProject project)
        {
            m_project = project;
        }

        public List<TAPairObjectWithColumns> ObjectPairsList { get; } = new List<TAPairObjectWithColumns>();

        public List<DatabaseObject> TargetObjectsList
        {
            get { return m_project.TargetServer.Objects; }
        }

        /// <summary>Pairs each source table with the target table of the same name, if there is one.</summary>
        public void CreateObjectPairs()
        {
            ObjectPairsList.Clear();
            foreach (DatabaseObject source in m_project.SourceServer.Objects)
            {
                ObjectPairsList.Add(new TAPairObjectWithColumns { Source = source, Target = Find(TargetObjectsList, source.Name) });
            }
        }

        internal static DatabaseObject Find(List<DatabaseObject> objects, string name)
        {
            return objects.Find(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// Reads the chosen tables and scripts their checked source rows as MariaDB INSERTs. MariaDB
    /// has no statement that disables triggers, so DisableTriggers writes nothing;
    /// DropCreatePrimaryKeysIndexesUniqueConstraints writes its plainest form, ALTER TABLE ...
    /// DISABLE KEYS before a table's rows and ENABLE KEYS after them.
    /// </summary>
    public class Wrapper
    {
        private readonly DataCompareProject m_project;

        internal Wrapper(DataCompareProject project)
        {
            m_project = project;
        }

        /// <summary>Reads the chosen tables, and only those, on both sides.</summary>
        public void RefreshServers(CommandProgress progress, List<DatabaseObject> objects)
        {
            foreach (DataCompareServer server in new[] { m_project.SourceServer, m_project.TargetServer })
            {
                server.RefreshSchema();
                server.Objects = objects.Select(o => PLFasade.Find(server.Objects, o.Name) ?? throw new InvalidDataException("No table " + o.OwnerName + "." + o.Name + ".")).ToList();
            }
        }

        /// <summary>Pairs each table with the one of the same name.</summary>
        public void RefreshTablelist(bool a, bool b)
        {
            m_project.PLFasade.CreateObjectPairs();
        }

        public void AutoMapping()
        {
            m_project.TablesList.ForEach(pair => pair.AutoMapColumns());
        }

        /// <summary>
        /// Writes an INSERT for each checked source row into options.ScriptFilename, then copies
        /// up to bytesToLoad bytes of the script into the stream.
        /// </summary>
        public ScriptKeeper GenerateScript(Stream stream, Encoding encoding, int bytesToLoad, bool a,
            List<TAPairObjectWithColumns> pairs, SynchOptions options, CommandProgress progress)
        {
            var keeper = new ScriptKeeper { FileName = options.ScriptFilename };
            Directory.CreateDirectory(Path.GetDirectoryName(keeper.FileName));
            using (FileStream file = File.Create(keeper.FileName))
            {
                Action<string> write = line =>
                {
                    byte[] bytes = encoding.GetBytes(line + "\n");
                    file.Write(bytes, 0, bytes.Length);
                };
                Action<string> statement = sql =>
                {
                    write(sql + ";");
                    keeper.StatementsToBeLoaded++;
                };
                bool transaction = options.TransactionType != TranType.None;
                if (options.ScriptHeader)
                {
                    write("-- Data of " + string.Join(", ", pairs.Select(p => p.Source.OwnerName + "." + p.Source.Name)) + ", " + DateTime.Now.ToString("s"));
                }
                if (options.ScriptUseDatabase)
                {
                    statement("USE " + DataCompareServer.Quote(pairs[0].Source.OwnerName));
                }
                if (transaction)
                {
                    statement("START TRANSACTION");
                }
                int inserts = 0;
                foreach (TAPairObjectWithColumns pair in pairs)
                {
                    string table = (options.SchemaQualify ? DataCompareServer.Quote(pair.Target.OwnerName) + "." : string.Empty) + DataCompareServer.Quote(pair.Target.Name);
                    List<ColumnPair> columns = pair.Columns.FindAll(c => !(options.IgnoreIdentity && c.Source.IsIdentity));
                    string insert = "INSERT INTO " + table + " (" + string.Join(", ", columns.Select(c => DataCompareServer.Quote(c.Target.Name))) + ") VALUES (";
                    IEnumerable<DiffRow> rows = pair.DataDiff.Source.Where(row => row.Checked);
                    if (options.ExtractionType == RowsScriptType.LimitRows)
                    {
                        rows = rows.Take(options.ExtractionNumber);
                    }
                    if (options.DropCreatePrimaryKeysIndexesUniqueConstraints)
                    {
                        statement("ALTER TABLE " + table + " DISABLE KEYS");
                    }
                    foreach (DiffRow row in rows)
                    {
                        if (options.TransactionType == TranType.NStatement && inserts > 0 && inserts % options.NStatements == 0)
                        {
                            statement("COMMIT");
                            statement("START TRANSACTION");
                        }
                        statement(insert + string.Join(", ", columns.Select(c => Literal(row.Source[c.Source.Name]))) + ")");
                        inserts++;
                    }
                    if (options.DropCreatePrimaryKeysIndexesUniqueConstraints)
                    {
                        statement("ALTER TABLE " + table + " ENABLE KEYS");
                    }
                }
                if (transaction)
                {
                    statement("COMMIT");
                }
            }
            byte[] script = File.ReadAllBytes(keeper.FileName);
            keeper.PositionToLoad = Math.Min(bytesToLoad, script.Length);
            stream.Write(script, 0, (int)keeper.PositionToLoad);
            stream.Flush();
            return keeper;
        }

        /// <summary>A value as a MariaDB literal.</summary>
        internal static string Literal(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return "NULL";
                case bool flag:
                    return flag ? "1" : "0";
                case byte[] bytes:
                    return "X'" + BitConverter.ToString(bytes).Replace("-", string.Empty) + "'";
                case DateTime time:
                    return "'" + time.ToString("yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture) + "'";
                case float _:
                case double _:
                    return Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture);
                case IConvertible number when TAPairObjectWithColumns.IsNumber(value):
                    return number.ToString(CultureInfo.InvariantCulture);
                default:
                    return "'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("'", "''") + "'";
            }
        }
    }

    public class DataCompareProject
    {
        private readonly NewConnectHandler m_connectHandler;

        /// <summary>The table pairs a loaded project names; none: every table of the same name.</summary>
        internal List<(string Source, string Target)> PairNames = new List<(string Source, string Target)>();

        public DataCompareProject(NewITAPLRootHandler rootHandler, NewConnectHandler connectHandler) : this(ServerType.MySQL, ServerType.MySQL)
        {
            m_connectHandler = connectHandler;
        }

        public DataCompareProject(ServerType source, ServerType target)
        {
            SourceServer = new DataCompareServer(source);
            TargetServer = new DataCompareServer(target);
            PLFasade = new PLFasade(this);
            Wrapper = new Wrapper(this);
        }

        public DataCompareProject(NewITAPLRootHandler rootHandler, ServerType source, ServerType target) : this(source, target)
        {
        }

        /// <summary>A copy on the same servers, with the same table pairs.</summary>
        public DataCompareProject(DataCompareProject other) : this(other.SourceServer.ServerType, other.TargetServer.ServerType)
        {
            SourceServer = other.SourceServer;
            TargetServer = other.TargetServer;
            TablesList.AddRange(other.TablesList.Select(p => new TAPairObjectWithColumns { Source = p.Source, Target = p.Target, CustomFilterTarget = p.CustomFilterTarget }));
        }

        public DataCompareServer SourceServer { get; private set; }
        public DataCompareServer TargetServer { get; private set; }
        public List<WizardResults> ResultsList { get; set; }
        public Guid SessionID { get; } = Guid.NewGuid();
        public PLFasade PLFasade { get; }
        public Wrapper Wrapper { get; }

        public List<TAPairObjectWithColumns> TablesList
        {
            get { return PLFasade.ObjectPairsList; }
        }

        /// <summary>
        /// Reads a .dcp file: an XML file whose Source and Target elements have the attributes
        /// ServerType, DBAlias and CurrentDB, and whose optional Pair elements (attributes Source
        /// and Target) name the tables to compare.
        /// </summary>
        public void Load(string path)
        {
            XElement project = XElement.Load(path);
            SourceServer = LoadServer(project, "Source");
            TargetServer = LoadServer(project, "Target");
            PairNames = project.Elements("Pair").Select(p => ((string)p.Attribute("Source"), (string)p.Attribute("Target"))).ToList();
        }

        private DataCompareServer LoadServer(XElement project, string side)
        {
            XElement element = project.Element(side) ?? throw new InvalidDataException("The project file names no " + side + ".");
            ConnectParams connectParams = m_connectHandler();
            connectParams.ServerType = (ServerType)Enum.Parse(typeof(ServerType), (string)element.Attribute("ServerType"));
            connectParams.DBAlias = (string)element.Attribute("DBAlias");
            connectParams.CurrentDB = (string)element.Attribute("CurrentDB");
            var server = new DataCompareServer(connectParams.ServerType);
            server.Connection.SetConnectionOptions(connectParams);
            return server;
        }
    }

    public static class DataKeeper
    {
        public static void DeleteTemporaryFolder(string folder)
        {
            DeleteTemporaryFolder(folder, false);
        }

        /// <summary>Deletes the folder with what it holds; when onlyIfEmpty, only a folder that holds nothing.</summary>
        public static void DeleteTemporaryFolder(string folder, bool onlyIfEmpty)
        {
            if (Directory.Exists(folder) && !(onlyIfEmpty && Directory.EnumerateFileSystemEntries(folder).Any()))
            {
                Directory.Delete(folder, true);
            }
        }
    }

    /// <summary>Appends errors to a log file.</summary>
    public class Logger
    {
        private readonly string m_name;
        private readonly string m_path;

        public Logger(string name, string folder, string file)
        {
            m_name = name;
            m_path = Path.Combine(folder, file);
        }

        internal void Error(Exception ex)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_path));
            File.AppendAllText(m_path, DateTime.Now.ToString("s") + " " + m_name + " ERROR " + ex + Environment.NewLine);
        }
    }

    public static class Settings
    {
        /// <summary>While set, errors go into its log and no dialog opens.</summary>
        public static Logger ExternalLogger { get; set; }

        /// <summary>Whether the exception, or one it wraps, is the abort that ends a cancelled run.</summary>
        public static bool IsThreadAbortException(Exception ex, Type progressType)
        {
            for (; ex != null; ex = ex.InnerException)
            {
                if (ex is ThreadAbortException)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
