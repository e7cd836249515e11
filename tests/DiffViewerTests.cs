/*
 * Drives a DiffViewer hosted in a shown form the way a user would, and reads back what it shows.
 * Result files or table references are dropped on its inner DataCompareMain or handed to
 * CompareTables, and the dialogs this opens are answered through Ui.Dialogs. The outcome is read
 * from the status bar captions, the grid, the combo boxes and the print report. Each test gets
 * reset options and a temp folder of its own for the files it writes, and Dispose closes the form
 * and deletes that folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.DataCompare.UI;
using Quest.DataCompare.UI.ComparisonWizard;
using Quest.Toad.DataCompareAndSync.Plugin;
using Quest.Toad.Db;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Xunit;

namespace Tests
{
    public class DiffViewerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test writes into its own folder and
        /// names like a.xsd never collide between tests.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly Form m_window = new Form();
        private readonly DiffViewer m_viewer = new DiffViewer { Dock = DockStyle.Fill };

        public DiffViewerTests()
        {
            Ui.ResetOptions();
            Directory.CreateDirectory(m_folder);
            m_window.Controls.Add(m_viewer);
            m_viewer.SetRecentFilesList(new MRUList());
            // Showing the form creates the window handles before any test drives the viewer.
            m_window.Show();
        }

        public void Dispose()
        {
            m_window.Dispose();
            // The recursive delete removes every result file the test wrote.
            Directory.Delete(m_folder, true);
        }

        private string Counts
        {
            // Joins the captions of all status bar items with single spaces, read as source only,
            // different, target only, equal. For A against B this is "1 1 1 2": key 1 is only in
            // A, key 3 differs, key 5 is only in B, and keys 2 and 4 are equal.
            get { return string.Join(" ", m_viewer.StatusBarItems.Select(i => i.Caption)); }
        }

        /// <summary>A result file: a DataSet with its schema, whose table has the key column id and the column name.</summary>
        private string File(string name, params object[] rows)
        {
            // rows is a flat list of key and name pairs, so File("a.xsd", 1, "x", 2, "y") holds
            // two rows.
            return File(name, new[] { "id", "name" }, rows);
        }

        /// <summary>A result file whose table has the key column columns[0] and the column columns[1].</summary>
        private string File(string name, string[] columns, params object[] rows)
        {
            var data = new DataSet();
            DataTable table = data.Tables.Add("T");
            table.Columns.Add(columns[0], typeof(int));
            table.Columns.Add(columns[1]);
            // WriteSchema stores the int type and this primary key in the file along with the
            // rows.
            table.PrimaryKey = new[] { table.Columns[0] };
            // Steps through rows by two, taking a key and its name each time.
            for (int i = 0; i < rows.Length; i += 2)
            {
                table.Rows.Add(rows[i], rows[i + 1]);
            }
            string path = Path.Combine(m_folder, name);
            // The same DataSet XML is written whether the name ends in .xsd or .tef; only the
            // given name sets the extension.
            data.WriteXml(path, XmlWriteMode.WriteSchema);
            return path;
        }

        /// <summary>Runs the action as the user: OK in the columns dialog, messages read and closed.</summary>
        private List<string> AsUser(Action action, Action<Form> answer = null)
        {
            var messages = new List<string>();
            // The column choice is confirmed with OK, and every confirmation's label texts are
            // collected before that form is closed. Any other modal form is handed to answer.
            Ui.Dialogs(action, form =>
            {
                if (form is FormChooseColumns)
                {
                    Ui.Click(form, "OK");
                }
                else if (form is ConfirmationForm)
                {
                    messages.AddRange(Ui.All<Label>(form).Select(l => l.Text));
                    form.Close();
                }
                else
                {
                    answer(form);
                }
            });
            return messages;
        }

        private List<string> Drop(Action<Form> answer, params string[] files)
        {
            return Drop(new DataObject(DataFormats.FileDrop, files), answer);
        }

        private List<string> Drop(IDataObject data, Action<Form> answer = null)
        {
            var e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
            // The drop target is the single DataCompareMain inside the viewer. OnDragDrop is
            // protected, so it is called through reflection, and running it under AsUser lets the
            // dialogs opened by the drop be answered.
            Control surface = Ui.All<DataCompareMain>(m_viewer).Single();
            MethodInfo dragDrop = typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance);
            return AsUser(() => dragDrop.Invoke(surface, new object[] { e }), answer);
        }

        private string A()
        {
            // A and B share keys 2, 3 and 4. Key 3 differs in name (z against z2), key 1 is only
            // in A and key 5 only in B.
            return File("a.xsd", 1, "x", 2, "y", 3, "z", 4, "w");
        }

        private string B()
        {
            return File("b.xsd", 2, "y", 3, "z2", 4, "w", 5, "v");
        }

        [Fact]
        public void TwoXsdFilesShowTheCountsAndPrintThem()
        {
            Drop(null, A(), B());
            Assert.Equal("1 1 1 2", Counts);

            string report = null;
            // Print(true) opens a form whose single text box holds the report; its text is
            // captured before the form is closed.
            Ui.Dialogs(() => m_viewer.Print(true), form =>
            {
                report = Ui.All<TextBox>(form).Single().Text;
                form.Close();
            });
            Assert.Contains("source only 1, different 1, target only 1, equal 2", report);
        }

        [Fact]
        public void FilesWithNoCommonColumnShowTheErrorAndNoRowsThenAGoodPairCompares()
        {
            // c's columns are code and label, so none of them lines up with a's id and name.
            string a = A(), c = File("c.xsd", new[] { "code", "label" }, 1, "x");
            Assert.Equal(new[] { "No column of " + a + " matches a column of " + c + "." }, Drop(null, a, c));
            // After the failed load, every status bar item is hidden and the grid is empty.
            // Printing still opens a form that can be closed.
            Assert.All(m_viewer.StatusBarItems, i => Assert.Equal(BarItemVisibility.Never, i.Visibility));
            Assert.Equal(0, Ui.All<DataGridView>(m_viewer).Single().Rows.Count);
            Ui.Dialogs(() => m_viewer.Print(true), form => form.Close());

            // The same viewer then compares a good pair, which shows the error left nothing behind
            // that blocks the next load.
            Drop(null, a, B());
            Assert.Equal("1 1 1 2", Counts);
        }

        [Fact]
        public void TefFilesLoadAndCompare()
        {
            Drop(null, File("a.tef", 1, "x", 2, "y"), File("b.tef", 2, "y"));
            // a has keys 1 and 2, and b has only key 2 with the same name: one source-only row and
            // one equal row.
            Assert.Equal("1 0 0 1", Counts);
        }

        [Fact]
        public void FileOfAnotherExtensionShowsTheErrorAndLoadsNothing()
        {
            string text = Path.Combine(m_folder, "a.txt");
            System.IO.File.WriteAllText(text, "id");
            Assert.Equal(new[] { "Only TEF or XSD files can be compared in Data Diff Viewer." }, Drop(null, text));
            // Every ComboBoxEdit still has a null Tag, and CanPrint stays false.
            Assert.All(Ui.All<DevExpress.XtraEditors.ComboBoxEdit>(m_viewer), c => Assert.Null(c.Tag));
            Assert.False(m_viewer.CanPrint);
        }

        [Fact]
        public void ThirdTableReplacesTheTarget()
        {
            Drop(null, A(), B());
            // Dropping a third table while two are loaded asks which side to replace, and the
            // answer picks the target. c holds only 1 x, so A against c gives keys 2, 3 and 4 as
            // source only and key 1 as equal: "3 0 0 1".
            Drop(form =>
            {
                Ui.All<RadioButton>(form).Single(r => r.Text == "Replace the target table").Checked = true;
                Ui.Click(form, "OK");
            }, File("c.xsd", 1, "x"));
            Assert.Equal("3 0 0 1", Counts);
        }

        [Fact]
        public void CompareOptionsTurnDifferentRowsEqualOnRecompare()
        {
            // "x" and "X  " differ both in case and in trailing spaces.
            Drop(null, File("a.xsd", 1, "x"), File("b.xsd", 1, "X  "));
            Assert.Equal("0 1 0 0", Counts);
            // The first item of the viewer's single tool strip reruns the comparison.
            ToolStripItem recompare = Ui.All<ToolStrip>(m_viewer).Single().Items[0];

            Options.Instance.CompareSettings.IgnoreCase = true;
            // IgnoreCase alone leaves the trailing spaces, so the row is still different.
            AsUser(recompare.PerformClick);
            Assert.Equal("0 1 0 0", Counts);

            Options.Instance.TypesCompareOptions.TrimTrailingSpaces = true;
            AsUser(recompare.PerformClick);
            // With both options set, the values match and the row counts as equal.
            Assert.Equal("0 0 0 1", Counts);
        }

        /// <summary>
        /// The same shape as A and B, held in database tables: key 3 differs ('c' against 'C2'),
        /// key 1 is only in a and key 5 only in b.
        /// </summary>
        private const string Tables = "CREATE TABLE a (id INT PRIMARY KEY, name VARCHAR(20) NOT NULL); INSERT INTO a VALUES (1,'a'),(2,'b'),(3,'c'),(4,'d');"
            + "CREATE TABLE b (id INT PRIMARY KEY, name VARCHAR(20) NOT NULL); INSERT INTO b VALUES (2,'b'),(3,'C2'),(4,'d'),(5,'e');";

        [Fact]
        public void TwoDroppedTablesShowTheCounts()
        {
            using (var db = new MariaDb(Tables))
            {
                var connection = new ToadConnection(db.Name);
                // Both table references are dropped at once, in the data format named
                // "x-application/toad-trl-list".
                Drop(new DataObject("x-application/toad-trl-list", new TrlCollection { new DbObjectTrl(connection, "a"), new DbObjectTrl(connection, "b") }));
                Assert.Equal("1 1 1 2", Counts);
            }
        }

        [Fact]
        public void TablesHandedOverOneAtATimeShowTheCounts()
        {
            using (var db = new MariaDb(Tables))
            {
                var connection = new ToadConnection(db.Name);
                // The first table handed over is not compared with anything, so every caption is
                // blank and Counts holds only spaces, which Trim removes.
                AsUser(() => m_viewer.CompareTables(new DbObjectTrl(connection, "a"), null));
                Assert.Equal("", Counts.Trim());
                AsUser(() => m_viewer.CompareTables(new DbObjectTrl(connection, "b"), null));
                Assert.Equal("1 1 1 2", Counts);
            }
        }

        [Fact]
        public void ObjectWithoutDataShowsTheErrorAndLoadsNothing()
        {
            using (var db = new MariaDb("CREATE PROCEDURE p() SELECT 1;"))
            {
                var p = new DbObjectTrl(new ToadConnection(db.Name), "p");
                // A procedure holds no rows, so the viewer reports it by name and type and fills
                // neither combo box.
                Assert.Equal(new[] { "Object 'p' of type PROCEDURE can't be compared in Data Diff Viewer." }, AsUser(() => m_viewer.CompareTables(p, null)));
                Assert.All(Ui.All<DevExpress.XtraEditors.ComboBoxEdit>(m_viewer), c => Assert.Null(c.Tag));
            }
        }
    }
}
