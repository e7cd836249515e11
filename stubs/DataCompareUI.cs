// Stand-in for the data compare engine's UI layer (the maker's library): the compare view and
// its logic, with only the members the plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Progress;
using Quest.DataCompare.UI.EventArgsDescendants;
using Quest.DataCompare.UI.GeneralUI;
using Quest.DataCompare.UI.GeneralUI.Progress;
using Quest.Toad.Gui.Confirmations;

namespace Quest.DataCompare.UI.GeneralUI
{
    /// <summary>
    /// Models a data-compare UI in which DataCompareMain creates a Parameters object that holds the
    /// current project, a WizardLogics and a UIController. WizardLogics pairs tables, either by the
    /// project's PairNames or through CreateObjectPairs, then drops pairs with no target and maps
    /// their columns. FillResultGrid compares each pair marked NeedCompare into ResultsList and
    /// sends a pair with no mapped column to DataComparePanel.HandleException, which logs through
    /// Settings.ExternalLogger when one is set and otherwise shows a ConfirmationForm.
    /// DoRefreshData runs that compare, fills the grid from the first pair's DataDiff with one
    /// coloured row per source-only, different, target-only or equal row, enables Recompare and
    /// raises StateChanged. Init must run before DoRefreshData, and a compare must set the project
    /// before PrintComparisonData writes the text report.
    /// </summary>
    public enum WhoUseIt { OptionShowed, Environment }
    public enum OptionsType { DB2Options, GeneralOptions, OracleOptions, SqlScriptsOPtions }
    public enum UsedBy { Plugin }

    public class OptionsEventArgs : EventArgs
    {
        public WhoUseIt UsedBy { get; set; }
        public OptionsType TypeOptions { get; set; }
        public bool NeedRefresh { get; set; }
    }
}

namespace Quest.DataCompare.UI.GeneralUI.Progress
{
    public class ProgressWCancel : CommandProgress
    {
        public bool Cancelled { get; private set; }

        public void Cancel()
        {
            Cancelled = true;
        }
    }
}

namespace Quest.DataCompare.UI.EventArgsDescendants
{
    public class RefreshRootNodeArgs : EventArgs
    {
        public CommandProgress Progress { get; set; }
        public DataCompareProject Project { get; set; }
        public bool Result { get; set; }
    }
}

namespace Quest.DataCompare.UI.Properties
{
    public static class Resources
    {
        public static Image Info48x48 { get; } = new Bitmap(48, 48);
        public static Image SelectTarget { get; } = new Bitmap(48, 48);
    }
}

namespace Quest.DataCompare.UI.ComparisonWizard
{
    public class FormChooseColumns : Form
    {
        /// <summary>Lists the pair's mapped columns, its key columns checked; OK makes the checked ones the key.</summary>
        public FormChooseColumns(ObjectWithColumnsPair pair, Parameters parameters, DataCompareProject project)
        {
            Text = "Key columns: " + pair.Source.Name + " - " + pair.Target.Name;
            var columns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            foreach (ColumnPair column in pair.Columns)
            {
                string name = column.Source.Name == column.Target.Name ? column.Source.Name : column.Source.Name + " = " + column.Target.Name;
                columns.Items.Add(name, column.IsKey);
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            ok.Click += (sender, e) =>
            {
                for (int i = 0; i < pair.Columns.Count; i++)
                {
                    pair.Columns[i].IsKey = columns.GetItemChecked(i);
                }
            };
            Controls.AddRange(new Control[] { columns, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            Size = new Size(350, 350);
        }
    }
}

namespace Quest.DataCompare.UI
{
    public class PrintCore
    {
    }

    public class ParametersEventArgs : EventArgs
    {
        public NewConnectHandler HandlerConnect { get; set; }
        public NewITAPLRootHandler HandlerManager { get; set; }
        public PrintCore PrintCoreLink { get; set; }
        public WhoUseIt UsedBy { get; set; }
    }

    public class WizardEventExArgs : EventArgs
    {
    }

    public class FillResultGridExArgs : EventArgs
    {
        public CommandProgress Progress { get; set; }
        public DataCompareProject Project { get; set; }
        public bool Result { get; set; }
        public string AfterLoadingFilename { get; set; }
        public bool IsLoadingProject { get; set; }
    }

    public class ParametersState
    {
        public bool Processing { get; set; }
    }

    public class Parameters
    {
        public Parameters(object owner, ParametersEventArgs args, object parent)
        {
        }

        public DataCompareProject Project { get; set; }
        public bool IsProjectModified { get; set; }
        public ProgressWCancel ProgressInDialog { get; set; }
        public ParametersState State { get; } = new ParametersState();
        public WizardLogics WizardLogics { get; } = new WizardLogics();
        public UIController UIController { get; } = new UIController();
        public event EventHandler<WizardEventExArgs> StateChanged;

        public void RaiseRefreshStates()
        {
            StateChanged?.Invoke(this, new WizardEventExArgs());
        }
    }

    public class WizardLogics
    {
        /// <summary>Opens and closes the connection of both sides.</summary>
        public void CheckConnections(DataCompareProject project)
        {
            foreach (var (side, server) in new[] { ("source", project.SourceServer), ("target", project.TargetServer) })
            {
                try
                {
                    server.Connection.Open();
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Cannot connect to the " + side + " database '" + server + "': " + ex.Message, ex);
                }
                finally
                {
                    server.Connection.Disconnect();
                }
            }
        }

        public void RefreshRootNode(RefreshRootNodeArgs args)
        {
            new UIController().RefreshSchema(args.Project);
        }

        /// <summary>Pairs the tables the project names, or else every table of the same name, and maps their columns.</summary>
        public void RefreshTableList(Parameters parameters, DataCompareProject project)
        {
            if (project.PairNames.Count == 0)
            {
                project.PLFasade.CreateObjectPairs();
            }
            else
            {
                project.TablesList.Clear();
                foreach (var (source, target) in project.PairNames)
                {
                    project.TablesList.Add(new TAPairObjectWithColumns
                    {
                        Source = PLFasade.Find(project.SourceServer.Objects, source) ?? throw new InvalidDataException("No source table " + source + "."),
                        Target = PLFasade.Find(project.TargetServer.Objects, target) ?? throw new InvalidDataException("No target table " + target + ".")
                    });
                }
            }
            project.TablesList.RemoveAll(pair => pair.Target == null);
            project.TablesList.ForEach(pair => pair.AutoMapColumns());
        }
        public void FillResultGrid(object sender, FillResultGridExArgs args, Parameters parameters, ArrayList tableFilter)
        {
            FillResultGrid(sender, args, parameters, tableFilter, false, -1);
        }

        /// <summary>
        /// Compares each pair that needs it, reading at most rowLimit rows a side unless it is -1;
        /// a pair with no mapped column gives no result, and its error goes to HandleException.
        /// Stops, with no results, when the progress is cancelled.
        /// </summary>
        public void FillResultGrid(object sender, FillResultGridExArgs args, Parameters parameters, ArrayList tableFilter,
            bool a, int rowLimit)
        {
            var results = new List<WizardResults>();
            foreach (TAPairObjectWithColumns pair in args.Project.TablesList)
            {
                if ((args.Progress as ProgressWCancel)?.Cancelled == true)
                {
                    return;
                }
                if (pair.NeedCompare && pair.Columns.Count == 0)
                {
                    DataComparePanel.HandleException(sender, new InvalidDataException("No column of " + pair.Source.Name + " matches a column of " + pair.Target.Name + "."));
                }
                else if (pair.NeedCompare)
                {
                    results.Add(pair.Compare(args.Project, rowLimit));
                }
            }
            args.Project.ResultsList = results;
        }
    }

    public class UIController
    {
        /// <summary>Reads both sides' tables and columns.</summary>
        public void RefreshSchema(DataCompareProject project)
        {
            project.SourceServer.RefreshSchema();
            project.TargetServer.RefreshSchema();
        }

        /// <summary>Maps the columns of the project's pairs again.</summary>
        public void RefreshObjectPairs(Parameters parameters, DataCompareProject project)
        {
            project.TablesList.ForEach(pair => pair.AutoMapColumns());
        }
    }

    public static class DataComparePanel
    {
        /// <summary>Logs the error while an external logger is set; otherwise shows it.</summary>
        public static void HandleException(object sender, Exception ex)
        {
            if (Settings.ExternalLogger != null)
            {
                Settings.ExternalLogger.Error(ex);
            }
            else
            {
                ConfirmationForm.Show(SystemIcons.Error, ex.Message);
            }
        }
    }

    public class PrintReport : XtraReport
    {
        /// <summary>The source and the target, then a line for each pair with its four counts.</summary>
        public void FillReport(List<WizardResults> results, DataCompareServer source, DataCompareServer target)
        {
            Lines.Add("Source: " + source);
            Lines.Add("Target: " + target);
            foreach (WizardResults r in results)
            {
                Lines.Add(string.Format("{0} - {1}: source only {2}, different {3}, target only {4}, equal {5}",
                    r.SourceName, r.TargetName, r.SourceOnly, r.Different, r.TargetOnly, r.Equal));
            }
        }
    }

    /// <summary>The compare view: a toolbar with Recompare, and the rows of the compare with their status.</summary>
    public class DataCompareMain : UserControl
    {
        private readonly DataGridView m_results = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false
        };
        private readonly ToolStripButton m_recompare = new ToolStripButton("Recompare") { Enabled = false };
        private Action m_recompareCallback;

        public DataCompareMain DataCompareIntf
        {
            get { return this; }
        }

        public Parameters LinkParameters { get; private set; }

        public void Init(UsedBy usedBy)
        {
            LinkParameters = new Parameters(this, new ParametersEventArgs(), null);
            m_recompare.Click += (sender, e) => m_recompareCallback?.Invoke();
            var toolbar = new ToolStrip();
            toolbar.Items.Add(m_recompare);
            Controls.Add(m_results);
            Controls.Add(toolbar);
        }

        /// <summary>Shows the control above the results.</summary>
        public void AddControlToComparisonPage(Control control)
        {
            control.Dock = DockStyle.Top;
            Controls.Add(control);
            Controls.SetChildIndex(control, 1);
        }

        public void SetDiffViewerCallbacks(Action recompare, DragEventHandler dragEnter, DragEventHandler dragDrop)
        {
            m_recompareCallback = recompare;
            foreach (Control surface in new Control[] { this, m_results })
            {
                surface.AllowDrop = true;
                surface.DragEnter += dragEnter;
                surface.DragDrop += dragDrop;
            }
        }

        /// <summary>Compares the project, shows the rows of its first pair, if it was compared, and raises StateChanged.</summary>
        public void DoRefreshData(bool a, bool b, DataCompareProject project)
        {
            LinkParameters.Project = project;
            var args = new FillResultGridExArgs { Project = project, Result = true };
            LinkParameters.WizardLogics.FillResultGrid(this, args, LinkParameters, null);
            ShowRows(project.TablesList[0]);
            m_recompare.Enabled = true;
            LinkParameters.RaiseRefreshStates();
        }

        private void ShowRows(TAPairObjectWithColumns pair)
        {
            m_results.Rows.Clear();
            m_results.Columns.Clear();
            if (pair.DataDiff == null)
            {
                return;
            }
            m_results.Columns.Add("Status", "Status");
            pair.Columns.ForEach(c => m_results.Columns.Add(c.Source.Name, c.Source.Name));
            var sets = new[]
            {
                (pair.DataDiff.Source, "Source only", Color.FromArgb(192, 255, 192)), (pair.DataDiff.Different, "Different", Color.LightYellow),
                (pair.DataDiff.Target, "Target only", Color.FromArgb(255, 192, 192)), (pair.DataDiff.Equal, "Equal", Color.White)
            };
            foreach (var (rows, status, color) in sets)
            {
                foreach (DiffRow row in rows)
                {
                    var cells = new List<object> { status };
                    foreach (ColumnPair column in pair.Columns)
                    {
                        object source = row.Source?[column.Source.Name], target = row.Target?[column.Target.Name];
                        bool same = row.Source == null || row.Target == null
                            || TAPairObjectWithColumns.Normalize(source) == TAPairObjectWithColumns.Normalize(target);
                        cells.Add(same ? (row.Source == null ? target : source) : source + " -> " + target);
                    }
                    m_results.Rows[m_results.Rows.Add(cells.ToArray())].DefaultCellStyle.BackColor = color;
                }
            }
        }

        public void PrintComparisonData(bool showPreview)
        {
            var report = new PrintReport();
            DataCompareProject project = LinkParameters.Project;
            report.FillReport(project.ResultsList, project.SourceServer, project.TargetServer);
            if (showPreview)
            {
                report.ShowPreview();
            }
            else
            {
                report.Print();
            }
        }
    }
}
