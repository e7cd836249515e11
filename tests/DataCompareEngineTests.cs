/*
 * Tests the comparison engine end to end against a source and a target MariaDB database, each set
 * up with people and pets tables whose rows differ on purpose. Each test builds a
 * DataCompareEngine from a project that MariaDb.Dcp returns, calls Refresh, and then reads the
 * lines GenerateReport gives, or its null. An unreachable database, a pair with no common column
 * and a project that does not load are expected to end up in the log file in Options.UserFolder,
 * not as exceptions. The constructor deletes that log first, so each test can check whether it
 * exists and what it says.
 */
using System;
using System.IO;
using System.Threading;
using DataCompareAndSync.Plugin;
using Quest.DataCompare.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the two databases and the log deletion happen
    /// once per test, and Dispose runs after each one.
    /// </summary>
    public class DataCompareEngineTests : IDisposable
    {
        private readonly string m_log;
        /// <summary>
        /// Against the target below, people gives 1 source-only row (id 1), 1 different row (id 3,
        /// 'c' against 'C2'), 1 target-only row (id 5) and 2 equal rows (ids 2 and 4); pets has one
        /// source row and an empty target table.
        /// </summary>
        private readonly MariaDb m_source = new MariaDb(
            "CREATE TABLE people (id INT PRIMARY KEY, name VARCHAR(20)); INSERT INTO people VALUES (1,'a'),(2,'b'),(3,'c'),(4,'d');"
            + "CREATE TABLE pets (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(20)); INSERT INTO pets (name) VALUES ('rex');");
        private readonly MariaDb m_target = new MariaDb(
            "CREATE TABLE people (id INT PRIMARY KEY, name VARCHAR(20)); INSERT INTO people VALUES (2,'b'),(3,'C2'),(4,'d'),(5,'e');"
            + "CREATE TABLE pets (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(20));");

        public DataCompareEngineTests()
        {
            Ui.ResetOptions();
            m_log = Path.Combine(Options.UserFolder, "DataCompareAndSync.log");
            // File.Delete does nothing when the file is absent; clearing the log lets each test
            // see only its own entries and lets the success tests assert that no log was written.
            File.Delete(m_log);
        }

        public void Dispose()
        {
            m_source.Dispose();
            m_target.Dispose();
        }

        [Fact]
        public void ReportGivesTheCountsOfEveryTablePair()
        {
            using (var engine = new DataCompareEngine(MariaDb.Dcp(Options.UserFolder, m_source.Name, m_target.Name)))
            {
                engine.Refresh();
                Assert.Equal(new[]
                {
                    "Source: " + m_source.Name, "Target: " + m_target.Name,
                    "people - people: source only 1, different 1, target only 1, equal 2",
                    "pets - pets: source only 1, different 0, target only 0, equal 0"
                }, engine.GenerateReport().Lines);
            }
            // A refresh with no failures writes no log at all.
            Assert.False(File.Exists(m_log));
        }

        [Fact]
        public void PairWithNoCommonColumnIsLoggedAndTheOtherPairsAreReported()
        {
            m_source.Execute("USE " + m_source.Name + "; CREATE TABLE orders (oid INT, item VARCHAR(20));");
            // orders has the columns oid and item, and people has neither, so that pair cannot be
            // compared; it comes first to show that the later pair is still reported.
            string dcp = MariaDb.Dcp(Options.UserFolder, m_source.Name, m_target.Name, "<Pair Source=\"orders\" Target=\"people\"/><Pair Source=\"people\" Target=\"people\"/>");
            using (var engine = new DataCompareEngine(dcp))
            {
                engine.Refresh();
                Assert.Equal(new[]
                {
                    "Source: " + m_source.Name, "Target: " + m_target.Name, "people - people: source only 1, different 1, target only 1, equal 2"
                }, engine.GenerateReport().Lines);
            }
            Assert.Contains("No column of orders matches a column of people.", File.ReadAllText(m_log));
        }

        [Fact]
        public void UnreachableDatabaseIsLoggedAndGivesNoReport()
        {
            using (var engine = new DataCompareEngine(MariaDb.Dcp(Options.UserFolder, m_source.Name, "dc_missing")))
            {
                engine.Refresh();
                // A failed connection leaves no results, so GenerateReport returns null rather
                // than a partial report.
                Assert.Null(engine.GenerateReport());
            }
            Assert.Contains("Cannot connect to the target database 'dc_missing'", File.ReadAllText(m_log));
        }

        [Fact]
        public void CancelRefreshStopsTheRefreshWithNoResults()
        {
            // The test relies on these 300000 rows per side, taken from MariaDB's sequence table,
            // keeping the refresh busy past the one-second sleep before CancelRefresh.
            m_source.Execute("USE " + m_source.Name + "; CREATE TABLE big (id INT PRIMARY KEY, name VARCHAR(20)); INSERT INTO big SELECT seq, 'x' FROM seq_1_to_300000;");
            m_target.Execute("USE " + m_target.Name + "; CREATE TABLE big (id INT PRIMARY KEY, name VARCHAR(20)); INSERT INTO big SELECT seq, 'x' FROM seq_1_to_300000;");
            string dcp = MariaDb.Dcp(Options.UserFolder, m_source.Name, m_target.Name, "<Pair Source=\"big\" Target=\"big\"/>");
            using (var engine = new DataCompareEngine(dcp))
            {
                var refresh = new Thread(engine.Refresh);
                refresh.Start();
                Thread.Sleep(1000);
                engine.CancelRefresh();
                // Join returns false if Refresh has not returned within 10 seconds, so this checks
                // that cancelling actually stops the refresh.
                Assert.True(refresh.Join(10000));
                Assert.Null(engine.GenerateReport());
            }
            // Cancelling is not treated as a failure, so nothing is logged.
            Assert.False(File.Exists(m_log));
        }

        [Fact]
        public void DisposeDeletesTheTempFolder()
        {
            var engine = new DataCompareEngine(MariaDb.Dcp(Options.UserFolder, m_source.Name, m_target.Name));
            engine.Refresh();
            // The folder is created here so that the assertion checks Dispose removing it, not a
            // folder that never existed.
            Directory.CreateDirectory(Options.Instance.TempFolder);
            engine.Dispose();
            Assert.False(Directory.Exists(Options.Instance.TempFolder));
        }

        [Fact]
        public void ProjectThatDoesNotLoadIsLoggedAndRefreshLeavesTheProcessRunning()
        {
            var engine = new DataCompareEngine(Path.Combine(Options.UserFolder, "missing.dcp"));
            // Refresh must return without throwing on a project that cannot load, and the log
            // entry names the missing file.
            engine.Refresh();
            Assert.Null(engine.GenerateReport());
            Assert.Contains("missing.dcp", File.ReadAllText(m_log));
        }
    }
}
