/*
 * Runs the ExtractData task against a MariaDb database holding table t with three rows, and checks
 * both the script it writes to a stream and the results list it fills. Run builds the connection
 * and the object list, starts the task through GetExtractData and polls Processing until the
 * background work ends. The tests read the first two results slots as a message and an exception,
 * the third as the script length and the fourth as a count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.UI;
using Quest.Toad.DataCompareAndSync.Plugin.ExtractData;
using Xunit;

namespace Tests
{
    public class ExtractDataTests : IDisposable
    {
        private const string Table = "CREATE TABLE t (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(20) NULL);";
        /// <summary>
        /// The quoted value and the NULL check that the script escapes quotes and writes NULL back.
        /// </summary>
        private readonly MariaDb m_db = new MariaDb(Table + "INSERT INTO t (name) VALUES ('it''s'), (NULL), ('plain');");

        public ExtractDataTests()
        {
            Ui.ResetOptions();
        }

        public void Dispose()
        {
            m_db.Dispose();
        }

        /// <summary>Starts the task as the host does and, unless told not to, waits while it is processing.</summary>
        private List<object> Run(Stream script, string[] tables, bool transaction = false, int rowsInTransaction = -1, int limitRows = -1, bool wait = true)
        {
            var connectParams = new ConnectParams { ServerType = ServerType.MySQL, DBAlias = MariaDb.Server };
            var objects = tables.Select(t => new DatabaseObject { OwnerName = m_db.Name, Name = t }).ToList();
            // The positional arguments pass the stream, UTF-8, the transaction choice, the rows
            // per transaction and the row limit. Run's defaults pass -1 for the last two, and with
            // those the first test gets all three rows.
            Task = new ExtractData(connectParams, objects, script, Encoding.UTF8, transaction, rowsInTransaction, limitRows, true, false, false, true, false, false, int.MaxValue);
            var results = new List<object>();
            Task.GetExtractData(results);
            // Polls every 20 ms while the task reports Processing. With wait false, the caller
            // gets the list back at once.
            while (wait && Task.Processing)
            {
                Thread.Sleep(20);
            }
            return results;
        }

        private ExtractData Task { get; set; }

        [Fact]
        public void ScriptRecreatesTheRowsInAnEmptyCopy()
        {
            var script = new MemoryStream();
            List<object> results = Run(script, new[] { "t" });
            // With no error, the first two slots are null, the third is the number of bytes
            // written and the fourth is 3 for the three rows.
            Assert.Equal(new object[] { null, null, script.Length, 3 }, results);
            using (var copy = new MariaDb(Table))
            {
                // The script is replayed into an empty copy of the table. Equal Rows output shows
                // every value came back, the quote and the NULL included.
                copy.Execute("USE " + copy.Name + ";" + Encoding.UTF8.GetString(script.ToArray()));
                Assert.Equal(m_db.Rows("t"), copy.Rows("t"));
            }
            // The task leaves no temp folder behind once it ends.
            Assert.False(Directory.Exists(Options.Instance.TempFolder));
        }

        [Fact]
        public void RowLimitAndCommitsAfterEveryNStatements()
        {
            var script = new MemoryStream();
            // Transactions are on, with one row per transaction and at most two rows.
            List<object> results = Run(script, new[] { "t" }, true, 1, 2);
            // Skips the first line, drops blank lines and keeps only the first word of each
            // remaining line.
            IEnumerable<string> statements = Encoding.UTF8.GetString(script.ToArray()).Split('\n').Skip(1).Where(l => l != "").Select(l => l.Split(' ')[0]);
            Assert.Equal(new[] { "START", "INSERT", "COMMIT;", "START", "INSERT", "COMMIT;" }, statements);
            // The count here is 6, matching the six statement lines rather than the two rows.
            Assert.Equal(6, results[3]);
        }

        [Fact]
        public void EmptyObjectListGivesTheException()
        {
            List<object> results = Run(new MemoryStream(), new string[0]);
            Assert.Null(results[0]);
            // With no objects, the task reports an ArgumentOutOfRangeException in the second slot
            // and no message in the first.
            Assert.IsType<ArgumentOutOfRangeException>(results[1]);
        }

        [Fact]
        public void StreamThatCannotBeWrittenGivesTheIOErrorMessage()
        {
            // /dev/full fails every write for lack of space, and the one-byte buffer makes writes
            // reach the device at once.
            using (var full = new FileStream("/dev/full", FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
            {
                List<object> results = Run(full, new[] { "t" });
                Assert.StartsWith("The data script could not be written." + Environment.NewLine, (string)results[0]);
                // The failure comes back as the message in the first slot, not as an exception.
                Assert.Null(results[1]);
            }
        }

        [Fact]
        public void CancelStopsTheThread()
        {
            // MariaDB's seq_1_to_300000 sequence table fills big with 300000 rows, so the task is
            // still running after half a second.
            m_db.Execute("USE " + m_db.Name + "; CREATE TABLE big (id INT PRIMARY KEY) SELECT seq AS id FROM seq_1_to_300000;");
            List<object> results = Run(new MemoryStream(), new[] { "big" }, wait: false);
            Thread.Sleep(500);
            Task.Cancel();
            // Straight after Cancel, Processing is false, the worker thread has ended and nothing
            // was posted to the results.
            Assert.False(Task.Processing);
            Assert.False(Task.ExtractDataThread.IsAlive);
            Assert.Empty(results);
        }
    }
}
