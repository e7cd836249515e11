// Does the host program's part: creates the plug-in's classes and sets them going.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DataCompareAndSync.Plugin;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.FastData;
using Quest.Toad.DataCompareAndSync.Plugin;
using Quest.Toad.DataCompareAndSync.Plugin.ExtractData;
using Quest.Toad.Db;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Plugin;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Example
{
    /// <summary>
    /// Acts as a command-line host: Main picks one routine by the first argument, and each routine
    /// returns the process exit code. The codes are 0 for success, 1 for a failed engine run or
    /// extract, and 2 for a usage error.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread, for example for the
        /// clipboard, drag-and-drop and the common dialogs.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            // Errors that reach the host are shown to the user.
            Application.ThreadException += (sender, e) => ConfirmationForm.Show(SystemIcons.Error, e.Exception.Message);
            // With no arguments the empty string falls to the default case, which prints the usage
            // and returns 2. The when guards check the argument counts; a guard that fails also
            // lands in the default case.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "images":
                    return Images();
                case "options":
                    return ShowOptions();
                case "diff":
                    return Diff(args.Skip(1));
                // diff-db takes three or four arguments, that is, one or two tables. For example,
                // "diff-db shop orders" has Length 3 and passes the tables {orders}, while a fifth
                // argument fails the guard.
                case "diff-db" when args.Length == 3 || args.Length == 4:
                    return DiffDb(args[1], args.Skip(2).ToArray());
                // extract needs a database and at least one table; every later argument is one
                // more table.
                case "extract" when args.Length >= 3:
                    return Extract(args[1], args.Skip(2));
                case "engine" when args.Length == 2:
                    return Engine(args[1]);
                default:
                    Console.Error.WriteLine("usage: Example.exe images | options | diff [fileA] [fileB] | diff-db database tableA [tableB] | engine file.dcp | extract database table...");
                    return 2;
            }
        }

        // The host asks the plug-in's IAssemblyExtension for its toolbar icons.
        private static int Images()
        {
            IAssemblyExtension extension = new MigrationImages();
            // The icons come back as name-to-index pairs; the cast throws InvalidCastException if
            // the object is of any other type.
            var icons = (Dictionary<string, int>)extension.GetIconsType();
            ImageList images = extension.GetImageList();
            foreach (KeyValuePair<string, int> icon in icons)
            {
                // Each index selects an image in the list from GetImageList, so names and images
                // are matched only by position. An index past the end of the list throws.
                var image = images.Images[icon.Value];
                Console.WriteLine("{0} {1} {2}x{3}", icon.Key, icon.Value, image.Width, image.Height);
            }
            return 0;
        }

        // The host's Options dialog: one tab per option page; OK saves every page, the sync and
        // compare page first, since only the pages after it write the settings file.
        private static int ShowOptions()
        {
            // This order fixes both the tab order and the order in which SaveConfig runs below.
            var pages = new List<Control>
            {
                new SyncAndCompareOptionsPage(), new DataCompareOptionsGeneral(), new DataCompareOptionsOracle(),
                new DataCompareOptionsMSSQL(), new DataCompareOptionsDB2()
            };
            // captions runs parallel to pages: captions[i] labels pages[i], so both lists must
            // keep the same length and order.
            string[] captions = { "Sync and Compare", "General", "Oracle", "SQL Server", "DB2" };
            var tabs = new TabControl { Dock = DockStyle.Fill };
            for (int i = 0; i < pages.Count; i++)
            {
                ((IConfigControl)pages[i]).Caption = captions[i];
                pages[i].Dock = DockStyle.Fill;
                var tab = new TabPage(captions[i]);
                tab.Controls.Add(pages[i]);
                tabs.TabPages.Add(tab);
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            // AcceptButton and CancelButton let Enter and Esc close the dialog. The buttons'
            // DialogResult values become what ShowDialog returns.
            var dialog = new Form { Text = "Options", Size = new Size(600, 450), AcceptButton = ok, CancelButton = cancel };
            // Adding the filled tab control first puts it at the front of the z-order, which
            // Windows Forms docks last. It then fills the space the bottom button panel leaves
            // instead of lying under it.
            dialog.Controls.Add(tabs);
            dialog.Controls.Add(buttons);
            // Cancel or closing the window skips saving, so no page writes anything. On OK the
            // pages save in list order.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                foreach (IConfigControl page in pages)
                {
                    page.SaveConfig();
                }
            }
            return 0;
        }

        // An external program's use of the engine: load the project, compare, report.
        private static int Engine(string dcpPath)
        {
            // The using block disposes the engine even when Refresh, GenerateReport or the export
            // throws.
            using (var engine = new DataCompareEngine(dcpPath))
            {
                engine.Refresh();
                DevExpress.XtraReports.UI.XtraReport report = engine.GenerateReport();
                // Here a null report is the only failure signal. The message points the user to
                // the log file in the user folder.
                if (report == null)
                {
                    Console.Error.WriteLine("No report; the errors are in " + Path.Combine(Quest.DataCompare.UI.Options.UserFolder, "DataCompareAndSync.log"));
                    return 1;
                }
                // GetTempFileName creates an empty file, which the export then overwrites. The
                // file is deleted once its text is printed.
                string text = Path.GetTempFileName();
                report.ExportToText(text);
                Console.Write(File.ReadAllText(text));
                File.Delete(text);
            }
            return 0;
        }

        // The host's data script task: started, watched while it is processing, its results read.
        private static int Extract(string database, IEnumerable<string> tables)
        {
            // The connection comes from the DATACOMPARE_MYSQL environment variable; when it is
            // unset, DBAlias is null.
            var connectParams = new ConnectParams { ServerType = ServerType.MySQL, DBAlias = Environment.GetEnvironmentVariable("DATACOMPARE_MYSQL") };
            // Every table is looked up in the one named database, which is set as OwnerName.
            var objects = tables.Select(t => new DatabaseObject { OwnerName = database, Name = t }).ToList();
            var script = new MemoryStream();
            var task = new ExtractData(connectParams, objects, script, Encoding.UTF8, false, -1, -1, true, false, false, true, false, false, int.MaxValue);
            var results = new List<object>();
            // The loop polls Processing every 50 ms and goes on only once it is false, so results
            // is read only after the task has finished.
            task.GetExtractData(results);
            while (task.Processing)
            {
                Thread.Sleep(50);
            }
            // results is read by position: [0] is a message, [1] an Exception, [2] the script's
            // byte count as a boxed long, and [3] the statement count. If either error slot is
            // set, the text of [0] is printed, or else the message of [1], and the exit code is 1.
            if (results[0] != null || results[1] != null)
            {
                Console.Error.WriteLine(results[0] ?? ((Exception)results[1]).Message);
                return 1;
            }
            // The boxed value must be unboxed as long before the int cast, because (int)results[2]
            // alone would throw InvalidCastException. Only that many bytes of the stream are
            // decoded; for example, a count of 120 prints the first 120 bytes.
            Console.Write(Encoding.UTF8.GetString(script.ToArray(), 0, (int)(long)results[2]));
            Console.WriteLine("-- {0} statements", results[3]);
            return 0;
        }

        // The given files are in the recent-files list, the first one on top, to be picked in the
        // combo boxes.
        private static int Diff(IEnumerable<string> files)
        {
            var recent = new MRUList();
            // Reversing the arguments adds the first one last. For example, "diff a.csv b.csv"
            // adds b.csv and then a.csv, each made absolute against the current directory.
            foreach (string file in files.Reverse())
            {
                recent.Add(Path.GetFullPath(file));
            }
            // With no table the window opens empty; Application.Run returns when the window
            // closes.
            Application.Run(DiffWindow(recent, null, null));
            return 0;
        }

        // The host hands the viewer the tables chosen in its object explorer: both at once, or one,
        // leaving the other side to the user.
        private static int DiffDb(string database, string[] tables)
        {
            var connection = new ToadConnection(database);
            Form window = DiffWindow(new MRUList(), null, null);
            // Single throws unless exactly one DiffViewer is a direct child of the window, and
            // DiffWindow adds exactly one.
            DiffViewer viewer = window.Controls.OfType<DiffViewer>().Single();
            // BeginInvoke posts the compare to the message queue. It therefore runs after the
            // Shown handler returns and the window is on screen, not inside the event. tables[1]
            // exists only when four arguments were given; otherwise the target side is null.
            window.Shown += (sender, e) => window.BeginInvoke((Action)(() => viewer.CompareTables(
                new DbObjectTrl(connection, tables[0]), tables.Length > 1 ? new DbObjectTrl(connection, tables[1]) : null)));
            Application.Run(window);
            return 0;
        }

        // A window like the host's: the viewer, a status bar with its items and a Print preview button.
        private static Form DiffWindow(MRUList recent, FastTable table, string description)
        {
            var viewer = new DiffViewer { Dock = DockStyle.Fill };
            var print = new ToolStripButton("Print preview");
            print.Click += (sender, e) => viewer.Print(true);
            var toolbar = new ToolStrip();
            toolbar.Items.Add(print);
            var status = new StatusStrip();
            status.Items.AddRange(viewer.StatusBarItems);
            var window = new Form { Text = "Data Diff Viewer", Size = new Size(900, 600) };
            // The viewer is added first so that its Fill docking takes what the toolbar and status
            // strip leave.
            window.Controls.Add(viewer);
            window.Controls.Add(toolbar);
            window.Controls.Add(status);
            // Idle fires each time the message queue empties, so the Print button follows
            // viewer.CanPrint without an event from the viewer.
            EventHandler enablePrint = (sender, e) => print.Enabled = viewer.CanPrint;
            Application.Idle += enablePrint;
            // Application.Idle is static and holds the handler, and with it this window's
            // controls. Removing the handler on FormClosed stops it from running for a closed
            // window.
            window.FormClosed += (sender, e) => Application.Idle -= enablePrint;
            viewer.SetRecentFilesList(recent);
            // A window opened from this handler shares the same recent list and registers the same
            // handler, so it can open further windows. All of these are shown modeless on the one
            // message loop.
            viewer.SetOpenInNewDiffViewerHandler((newTable, newDescription) => DiffWindow(recent, newTable, newDescription).Show());
            viewer.AddTable(table, description);
            return window;
        }
    }
}
