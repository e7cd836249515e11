// Stand-in for the data compare engine's project layer (the maker's library): a small working
// replacement with only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;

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
        public static string GetResString(string key) { throw new NotImplementedException(); }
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

    public class TAPLRoot
    {
    }

    public class Factory
    {
        public static Factory Instance() { throw new NotImplementedException(); }
        public TAPLRoot CreatePLRoot() { throw new NotImplementedException(); }
    }

    public class ServerConnection
    {
        public void SetConnectionOptions(ConnectParams connectParams) { throw new NotImplementedException(); }
        public void Disconnect() { throw new NotImplementedException(); }
    }

    public class DataCompareServer
    {
        public ServerConnection Connection { get; } = new ServerConnection();
        public object[] ExtraParameters { get; set; }
    }

    public class DatabaseObject
    {
        public string OwnerName { get; set; }
        public string Name { get; set; }
    }

    public class ObjectWithColumnsPair
    {
        public DatabaseObject Source { get; set; }
        public DatabaseObject Target { get; set; }
        public void AutoMapColumns() { throw new NotImplementedException(); }
    }

    public class DataRowSet
    {
        public void CheckAll(bool check) { throw new NotImplementedException(); }
    }

    public class DataDiff
    {
        public DataRowSet Source { get; } = new DataRowSet();
    }

    public class TAPairObjectWithColumns : ObjectWithColumnsPair
    {
        public string CustomFilterTarget { get; set; }
        public bool NeedCompare { get; set; }
        public DataDiff DataDiff { get; set; }
    }

    public class WizardResults
    {
        public int SourceOnly { get; set; }
        public int Different { get; set; }
        public int TargetOnly { get; set; }
        public int Equal { get; set; }
    }

    public class ScriptKeeper
    {
        public long PositionToLoad { get; set; }
        public int StatementsToBeLoaded { get; set; }
        public void DeleteScriptFile(bool a, bool b) { throw new NotImplementedException(); }
    }

    public class PLFasade
    {
        public List<ObjectWithColumnsPair> ObjectPairsList { get; } = new List<ObjectWithColumnsPair>();
        public List<DatabaseObject> TargetObjectsList { get; } = new List<DatabaseObject>();
        public void CreateObjectPairs() { throw new NotImplementedException(); }
    }

    public class Wrapper
    {
        public void RefreshServers(CommandProgress progress, List<DatabaseObject> objects) { throw new NotImplementedException(); }
        public void RefreshTablelist(bool a, bool b) { throw new NotImplementedException(); }
        public void AutoMapping() { throw new NotImplementedException(); }

        public ScriptKeeper GenerateScript(Stream stream, Encoding encoding, int bytesToLoad, bool a,
            List<TAPairObjectWithColumns> pairs, SynchOptions options, CommandProgress progress)
        {
            throw new NotImplementedException();
        }
    }

    public class DataCompareProject
    {
        public DataCompareProject(NewITAPLRootHandler rootHandler, NewConnectHandler connectHandler) { throw new NotImplementedException(); }
        public DataCompareProject(ServerType source, ServerType target) { throw new NotImplementedException(); }
        public DataCompareProject(NewITAPLRootHandler rootHandler, ServerType source, ServerType target) { throw new NotImplementedException(); }
        public DataCompareProject(DataCompareProject other) { throw new NotImplementedException(); }

        public DataCompareServer SourceServer { get; set; }
        public DataCompareServer TargetServer { get; set; }
        public List<WizardResults> ResultsList { get; set; }
        public Guid SessionID { get; } = Guid.NewGuid();
        public PLFasade PLFasade { get; set; }
        public Wrapper Wrapper { get; set; }
        public List<TAPairObjectWithColumns> TablesList { get; set; }

        public void Load(string path) { throw new NotImplementedException(); }
    }

    public static class DataKeeper
    {
        public static void DeleteTemporaryFolder(string folder) { throw new NotImplementedException(); }
        public static void DeleteTemporaryFolder(string folder, bool contentsOnly) { throw new NotImplementedException(); }
    }

    public class Logger
    {
        public Logger(string name, string folder, string file) { throw new NotImplementedException(); }
    }

    public static class Settings
    {
        public static Logger ExternalLogger { get; set; }
        public static bool IsThreadAbortException(Exception ex, Type progressType) { throw new NotImplementedException(); }
    }
}
