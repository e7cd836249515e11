using System;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Editor;

namespace Quest.Toad.DataCompareAndSync.Plugin
{
    /// <summary>
    /// Loads the rows of database objects for the Data Diff Viewer, and asks what to do with a
    /// third table: open it in a new viewer, or replace the source or the target.
    /// </summary>
    public class DiffViwerDialog : Form
    {
        public FastTable TabA { get; private set; }

        public FastTable TabB { get; private set; }

        public bool New { get; private set; }

        public bool SelectAsSource { get; private set; }

        public void StartLoad(ToadDataAdapter adapterA, CommandResult resultA, ToadDataAdapter adapterB, CommandResult resultB)
        {
            throw new NotImplementedException();
        }
    }
}
