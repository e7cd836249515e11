using System.Drawing;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Util;

namespace Quest.Toad.DataCompareAndSync.Plugin
{
    /// <summary>
    /// Loads the rows of database objects for the Data Diff Viewer, and asks what to do with a
    /// third table: open it in a new viewer, or replace the source or the target.
    /// </summary>
    public class DiffViwerDialog : Form
    {
        private readonly RadioButton m_new;
        private readonly RadioButton m_source;

        public DiffViwerDialog()
        {
            Text = Global.GetString(typeof(DiffViwerDialog), "Data Diff Viewer");
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(320, 150);
            Controls.Add(new Label { Text = Global.GetString(typeof(DiffViwerDialog), "Both tables are chosen. What should be done with the new one?"), Location = new Point(10, 10), AutoSize = true });
            m_new = AddChoice("Open it in a new Data Diff Viewer", 35);
            m_source = AddChoice("Replace the source table", 58);
            AddChoice("Replace the target table", 81);
            m_new.Checked = true;

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, 115) };
            Button cancel = new Button { Text = Global.GetString(typeof(DiffViwerDialog), "Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(235, 115) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public FastTable TabA { get; private set; }

        public FastTable TabB { get; private set; }

        /// <summary>The new table is to be opened in a new viewer.</summary>
        public bool New
        {
            get { return m_new.Checked; }
        }

        /// <summary>The new table replaces the source; otherwise, unless New, it replaces the target.</summary>
        public bool SelectAsSource
        {
            get { return m_source.Checked; }
        }

        /// <summary>
        /// Starts loading the rows of each given adapter into TabA and TabB; their columns are
        /// there when this returns, and each adapter raises Done once its rows are in.
        /// </summary>
        public void StartLoad(ToadDataAdapter adapterA, CommandResult resultA, ToadDataAdapter adapterB, CommandResult resultB)
        {
            TabA = LoadRows(adapterA, resultA);
            TabB = LoadRows(adapterB, resultB);
        }

        private static FastTable LoadRows(ToadDataAdapter adapter, CommandResult result)
        {
            if (adapter == null)
            {
                return null;
            }
            FastTable table = new FastTable();
            adapter.Fill(table, result);
            return table;
        }

        private RadioButton AddChoice(string text, int top)
        {
            RadioButton choice = new RadioButton { Text = Global.GetString(typeof(DiffViwerDialog), text), Location = new Point(20, top), AutoSize = true };
            Controls.Add(choice);
            return choice;
        }
    }
}
