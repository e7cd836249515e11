/*
 * Hosts a side-by-side data comparison of two in-memory tables, taken from database objects,
 * dragged objects, or TEF and XSD files. Tables come in through CompareTables, AddTable,
 * drag-and-drop or the two file combo boxes. Each combo's Tag holds the table for its side, source
 * in A and target in B, and a comparison starts once both are set. The private CompareTables
 * builds a comparison project around the two tables, lets the user confirm the column mapping,
 * then hands the project to the embedded compare control. Result counts come back through the
 * StateChanged event into four status bar items that the host can show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.IO;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.UI;
using Quest.DataCompare.UI.ComparisonWizard;
using Quest.FastData;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Plugin;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Forms;
using Parameters = Quest.DataCompare.UI.Parameters;
using System.Drawing;

namespace Quest.Toad.DataCompareAndSync.Plugin
{
    public class DiffViewer : BaseUserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel layoutPanelFiles;
        /// <summary>
        /// Target-side file picker; its Tag holds the loaded target FastTable, or null while the
        /// target slot is empty.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit cbFileB;
        /// <summary>
        /// Source-side file picker; its Tag holds the loaded source FastTable, or null while the
        /// source slot is empty, and that null is what AddTable and CompareTables(ITrl, ITrl) test
        /// to pick a slot.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit cbFileA;

        /// <summary>
        /// Embedded compare control that fills the view; the file pickers, recompare callback and
        /// drag handlers are all wired into it.
        /// </summary>
        private DataCompareMain m_dcMain;

        /// <summary>
        /// Called when the user asks to open a third table in a new viewer; if it is null, that
        /// choice does nothing.
        /// </summary>
        private Action<FastTable, string> m_openInNewDiffViewerHandler;

        /// <summary>
        /// Signalled by DataLoaded when the source adapter finishes; it is passed to the project
        /// with the source table, and a later load replaces it.
        /// </summary>
        private ManualResetEvent m_tabALoadedEvent;
        private ManualResetEvent m_tabBLoadedEvent;
        private CommandResult m_AResult;
        private CommandResult m_BResult;
        /// <summary>
        /// Public so the host can place the items on its own status bar; order is source-only,
        /// different, target-only, equal, matching the index constants in
        /// LinkParameters_StateChanged.
        /// </summary>
        public BarStaticItem[] StatusBarItems;

        LabelControl m_infoLabel;
        LabelControl m_infoLabel2;

        /// <summary>
        /// Recent file list shared with the host; it must be set through SetRecentFilesList before
        /// a file is opened, since OpenFile adds to it.
        /// </summary>
        MRUList m_recentFiles;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing the links detaches these items from whatever host bars they were placed
                // on.
                foreach (var item in StatusBarItems)
                {
                    item.Links.Clear();
                }
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: one row with two equal 50% columns, the source picker in column 0 and
        /// the target picker in column 1. Each combo gets a drop-down button and a second plain
        /// button, which SelectFile treats as "browse for file".
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutPanelFiles = new System.Windows.Forms.TableLayoutPanel();
            this.cbFileB = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbFileA = new DevExpress.XtraEditors.ComboBoxEdit();
            this.layoutPanelFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbFileB.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFileA.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutPanelFiles
            // 
            this.layoutPanelFiles.ColumnCount = 2;
            this.layoutPanelFiles.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layoutPanelFiles.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layoutPanelFiles.Controls.Add(this.cbFileB, 1, 0);
            this.layoutPanelFiles.Controls.Add(this.cbFileA, 0, 0);
            this.layoutPanelFiles.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpTopicProvider.SetHelpFile(this.layoutPanelFiles, "");
            this.helpTopicProvider.SetHelpTopic(this.layoutPanelFiles, "");
            this.layoutPanelFiles.Location = new System.Drawing.Point(0, 0);
            this.layoutPanelFiles.Name = "layoutPanelFiles";
            this.layoutPanelFiles.RowCount = 1;
            this.layoutPanelFiles.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layoutPanelFiles.Size = new System.Drawing.Size(707, 28);
            this.layoutPanelFiles.TabIndex = 0;
            this.layoutPanelFiles.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.layoutPanelFiles_CellPaint);
            // 
            // cbFileB
            // 
            this.cbFileB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.cbFileB, "");
            this.helpTopicProvider.SetHelpTopic(this.cbFileB, "");
            this.cbFileB.Location = new System.Drawing.Point(356, 3);
            this.cbFileB.Name = "cbFileB";
            this.cbFileB.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cbFileB.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbFileB_Properties_ButtonClick);
            this.cbFileB.Size = new System.Drawing.Size(348, 20);
            this.cbFileB.TabIndex = 3;
            this.cbFileB.SelectedIndexChanged += new System.EventHandler(this.cbFile_SelectedIndexChanged);
            // 
            // cbFileA
            // 
            this.cbFileA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.cbFileA, "");
            this.helpTopicProvider.SetHelpTopic(this.cbFileA, "");
            this.cbFileA.Location = new System.Drawing.Point(3, 3);
            this.cbFileA.Name = "cbFileA";
            this.cbFileA.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cbFileA.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbFileA_Properties_ButtonClick);
            this.cbFileA.Size = new System.Drawing.Size(347, 20);
            this.cbFileA.TabIndex = 2;
            this.cbFileA.SelectedIndexChanged += new System.EventHandler(this.cbFile_SelectedIndexChanged);
            // 
            // DiffViewer
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutPanelFiles);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "DiffViewer";
            this.Size = new System.Drawing.Size(707, 471);
            this.layoutPanelFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbFileB.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFileA.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        public DiffViewer()
        {
            InitializeComponent();

            // Set the user folder to the application data directory.
            DataCompare.UI.Options.SetUserFolderByApp(Quest.Toad.Plugin.Plugin.ApplicationDataDirectory);

            m_dcMain = new DataCompareMain();
            m_dcMain.Init(GeneralUI.UsedBy.Plugin);
            m_dcMain.Dock = DockStyle.Fill;
            // The file pickers are placed on the compare control's comparison page rather than
            // directly on this control.
            m_dcMain.DataCompareIntf.AddControlToComparisonPage(layoutPanelFiles);
            // Recompare and the drag handlers are supplied so the embedded control can call back
            // into this viewer.
            m_dcMain.DataCompareIntf.SetDiffViewerCallbacks(Recompare, HandleDragEnter, HandleDragDrop);
            Controls.Add(m_dcMain);

            m_infoLabel = new LabelControl();
            m_infoLabel.Appearance.Image = DataCompare.UI.Properties.Resources.Info48x48;
            m_infoLabel.ImageAlignToText = ImageAlignToText.LeftCenter;
            m_infoLabel.UseMnemonic = false;
            // The prompt label sits over the centre of the empty viewer until the first
            // comparison, when HideInfoLabel removes it.
            m_infoLabel.Text = Global.GetString(typeof(DiffViewer), " Select tables you want to compare\r\n\r\n");
            m_infoLabel.Font = new Font(m_infoLabel.Font.FontFamily, 10, FontStyle.Bold);
            GraphicsUtils.AssignWindowColor(m_infoLabel);
            Controls.Add(m_infoLabel);
            // Centred on the current size, then nudged left and up; for example, with the designer
            // width of 707 and a label 200 wide, Left = (707 - 200) / 2 - 100 = 153 by integer
            // division. AnchorStyles.None keeps it centred on resize.
            m_infoLabel.Left = (Width - m_infoLabel.Width) / 2 - 100;
            m_infoLabel.Top = (Height - m_infoLabel.Height) / 2 - 50;
            m_infoLabel.Anchor = AnchorStyles.None;
            m_infoLabel.BringToFront();
            // Drops must also work on the labels, since they cover part of the compare control.
            m_infoLabel.AllowDrop = true;
            m_infoLabel.DragEnter += HandleDragEnter;
            m_infoLabel.DragDrop += HandleDragDrop;

            m_infoLabel2 = new LabelControl();
            m_infoLabel2.UseMnemonic = false;
            m_infoLabel2.Text = Global.GetString(typeof(DiffViewer), " You can drag a table or view from Object Explorer as well as drag&drop TEF or XSD file.");
            GraphicsUtils.AssignWindowColor(m_infoLabel2);
            Controls.Add(m_infoLabel2);
            // The second label is offset from the first (55 right, 30 down) so it lines up under
            // the first label's text.
            m_infoLabel2.Left = m_infoLabel.Left + 55;
            m_infoLabel2.Top = m_infoLabel.Top + 30;
            m_infoLabel2.Anchor = AnchorStyles.None;
            m_infoLabel2.BringToFront();
            m_infoLabel2.AllowDrop = true;
            m_infoLabel2.DragEnter += HandleDragEnter;
            m_infoLabel2.DragDrop += HandleDragDrop;

            StatusBarItems = new BarStaticItem[4];
            StatusBarItems[0] = new BarStaticItem { Hint = Global.GetString(typeof(DiffViewer), "Number of rows that exist only on source") };
            StatusBarItems[1] = new BarStaticItem { Hint = Global.GetString(typeof(DiffViewer), "Number of rows that has differences") };
            StatusBarItems[2] = new BarStaticItem { Hint = Global.GetString(typeof(DiffViewer), "Number of rows that exist only on target") };
            StatusBarItems[3] = new BarStaticItem { Hint = Global.GetString(typeof(DiffViewer), "Number of equal rows") };
            StatusBarItems[0].Glyph = Global.ImageList.Images[859];
            StatusBarItems[1].Glyph = Global.ImageList.Images[856];
            StatusBarItems[2].Glyph = Global.ImageList.Images[860];
            StatusBarItems[3].Glyph = Global.ImageList.Images[857];
            // All four items start hidden; LinkParameters_StateChanged shows them once results
            // exist.
            foreach (var item in StatusBarItems)
            {
                item.Visibility = BarItemVisibility.Never;
                item.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                item.Border = BorderStyles.NoBorder;
                item.RightIndent = 10;
            }
        }

        public void SetOpenInNewDiffViewerHandler(Action<FastTable, string> handler)
        {
            m_openInNewDiffViewerHandler = handler;
        }

        /// <summary>
        /// The combos are filled straight away so they show the shared list's current entries.
        /// </summary>
        public void SetRecentFilesList(MRUList list)
        {
            m_recentFiles = list;
            RefreshFileComboBoxes();
        }

        /// <summary>
        /// Both labels are removed together; the null check makes repeat calls harmless.
        /// </summary>
        private void HideInfoLabel()
        {
            if (m_infoLabel != null)
            {
                Controls.Remove(m_infoLabel);
                m_infoLabel.Dispose();
                m_infoLabel = null;

                Controls.Remove(m_infoLabel2);
                m_infoLabel2.Dispose();
                m_infoLabel2 = null;
            }
        }

        /// <summary>
        /// Loads one or two database objects into tables. With two objects both slots are loaded
        /// and compared. With one object it fills the source slot if that is empty, otherwise the
        /// target slot through AddTable.
        /// </summary>
        public void CompareTables(ITrl objTrl1, ITrl objTrl2)
        {
            DataTabShowTrl trl1 = GetDataTrl(objTrl1);
            DataTabShowTrl trl2 = GetDataTrl(objTrl2);

            // GetDataTrl has already shown an error for any given object without a data child, so
            // the call just stops.
            if (objTrl1 != null && trl1 == null || objTrl2 != null && trl2 == null)
                return;

            if (trl2 != null)
            {
                HideInfoLabel();
            }

            ToadDataAdapter adapter1 = null;
            // Source adapter is built when two objects are given, or when one is given and the
            // source slot is still empty.
            if (trl2 != null || cbFileA.Tag == null)
            {
                m_tabALoadedEvent = new ManualResetEvent(false);

                IDbConnection conn1 = trl1.Connection.Db();
                // The adapter is built while ReadRows is -1, and the object's own value is put
                // back right after, so the change does not persist on the object.
                int rows = trl1.ReadRows;
                trl1.ReadRows = -1;
                adapter1 = trl1.CreateAdapter(conn1);
                trl1.ReadRows = rows;
                // The connection is kept on the adapter so DataLoaded can release it when loading
                // ends.
                adapter1.Tag = conn1;

                adapter1.Done += (sender, e) => DataLoaded(sender, m_tabALoadedEvent);
                m_AResult = new CommandResult();
            }

            ToadDataAdapter adapter2 = null;
            // Target adapter is built when two objects are given, or when one is given and the
            // source slot is already filled; in that case the single object supplies it through
            // trl2 ?? trl1.
            if (trl2 != null || cbFileA.Tag != null)
            {
                DataTabShowTrl trl = trl2 ?? trl1;
                m_tabBLoadedEvent = new ManualResetEvent(false);

                IDbConnection conn2 = trl.Connection.Db();
                int rows = trl.ReadRows;
                trl.ReadRows = -1;
                adapter2 = trl.CreateAdapter(conn2);
                trl.ReadRows = rows;
                adapter2.Tag = conn2;

                adapter2.Done += (sender, e) => DataLoaded(sender, m_tabBLoadedEvent);
                m_BResult = new CommandResult();
            }

            DiffViwerDialog dlg = new DiffViwerDialog();
            // Exactly one or both of the adapters are non-null here, depending on which branches
            // ran above.
            dlg.StartLoad(adapter1, m_AResult, adapter2, m_BResult);

            if (trl2 == null)
            {
                // With one object only one tab is loaded, so whichever of TabA or TabB exists gets
                // the column info.
                SetColumnsInfo(objTrl1 as ITrlColumnList, dlg.TabA ?? dlg.TabB);
            }
            else
            {
                SetColumnsInfo(objTrl1 as ITrlColumnList, dlg.TabA);
                SetColumnsInfo(objTrl2 as ITrlColumnList, dlg.TabB);
            }

            if (trl2 == null)
            {
                AddTable(dlg.TabA ?? dlg.TabB, objTrl1.Description);
            }
            else
            {
                CompareTables(dlg.TabA, objTrl1.Description, dlg.TabB, objTrl2.Description);
            }
        }

        /// <summary>
        /// Returns the first child of the object that is a DataTabShowTrl, or null after telling
        /// the user. The object is cast to ITrlList, so it must implement that interface.
        /// </summary>
        private DataTabShowTrl GetDataTrl(ITrl trl)
        {
            if (trl == null)
            {
                return null;
            }

            foreach (ITrl child in ((ITrlList)trl).GetTrls())
            {
                DataTabShowTrl tabTrl = child as DataTabShowTrl;
                if (tabTrl != null)
                {
                    return tabTrl;
                }
            }

            ConfirmationForm.Show(SystemIcons.Error, Global.GetString(typeof(DiffViewer), "Object '{0}' of type {1} can't be compared in Data Diff Viewer.", trl.Name, trl.Parser.Type));
            return null;
        }

        /// <summary>
        /// Copies nullability and primary-key flags from the object's column list onto the loaded
        /// table. It matches columns by index, so the column list must be in the table's column
        /// order and at least as long.
        /// </summary>
        private void SetColumnsInfo(ITrlColumnList columnsTrl, FastTable tab)
        {
            if (columnsTrl == null || tab == null)
                return;

            TrlCollection colTrls = columnsTrl.GetColumnTrls();

            for (int i = 0; i < tab.Columns.Count; i++)
            {
                ITrlColumn trlCol = (ITrlColumn)colTrls[i];
                tab.Columns[i].AllowDBNull = trlCol.AllowNulls;
                if (trlCol.PrimaryKey)
                {
                    tab.Columns[i].ExtendedProperties["IsPrimaryKey"] = true;
                }
            }
        }

        /// <summary>
        /// Runs when an adapter finishes loading: it gives the connection stored in Tag back to the
        /// adapter's connection and then signals the event for that side.
        /// </summary>
        private void DataLoaded(object sender, ManualResetEvent dataLoadedEvent)
        {
            var ta = (ToadDataAdapter)sender;
            IDbConnection conn = (IDbConnection)ta.Tag;
            ta.Connection.Release(conn);

            dataLoadedEvent.Set();
        }

        /// <summary>
        /// Places a table in the first empty slot. Case 1: source empty, so the table becomes the
        /// source and the prompt changes to ask for a target. Case 2: target empty, so both are
        /// compared. Case 3: both filled, so a dialog asks whether to open a new viewer or replace
        /// one side.
        /// </summary>
        public void AddTable(FastTable table, string desc)
        {
            if (table == null)
            {
                return;
            }
            if (cbFileA.Tag == null)
            {
                // The description wins over the table's own name when one is given.
                cbFileA.Text = desc ?? table.TableName;
                cbFileA.Tag = table;
                if (m_infoLabel != null)
                {
                    m_infoLabel.Appearance.Image = DataCompare.UI.Properties.Resources.SelectTarget;
                    m_infoLabel.Text = Global.GetString(typeof(DiffViewer), " Now select target table to compare with\r\n\r\n");
                }
            }
            else if (cbFileB.Tag == null)
            {
                CompareTables((FastTable)cbFileA.Tag, cbFileA.Text, table, desc);
            }
            else
            {
                DiffViwerDialog dlg = new DiffViwerDialog();
                // The dialog is centred on this control and then raised by 20 pixels.
                dlg.Location = PointToScreen(new System.Drawing.Point((Width - dlg.Width) / 2, (Height - dlg.Height) / 2));
                dlg.Top -= 20;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (dlg.New)
                    {
                        if (m_openInNewDiffViewerHandler != null)
                        {
                            m_openInNewDiffViewerHandler(table, desc);
                        }
                    }
                    else
                    {
                        // SelectAsSource true replaces the source and keeps the current target;
                        // false keeps the source and replaces the target. For example, with
                        // A=orders1 and B=orders2, dropping orders3 as source compares orders3
                        // against orders2.
                        FastTable tableA = dlg.SelectAsSource ? table : (FastTable)cbFileA.Tag;
                        FastTable tableB = dlg.SelectAsSource ? (FastTable)cbFileB.Tag : table;
                        string descA = dlg.SelectAsSource ? desc : cbFileA.Text;
                        string descB = dlg.SelectAsSource ? cbFileB.Text : desc;
                        CompareTables(tableA, descA, tableB, descB);
                    }
                }
                dlg.Dispose();
            }
        }

        /// <summary>
        /// A null table on either side ends the call without changing anything. A non-null
        /// description renames the table itself, so the same name shows in the combo and reaches
        /// the compare project as DBAlias.
        /// </summary>
        public void CompareTables(FastTable tableA, string descA, FastTable tableB, string descB)
        {
            if (tableA == null || tableB == null)
            {
                return;
            }

            tableA.TableName = descA ?? tableA.TableName;
            tableB.TableName = descB ?? tableB.TableName;
            cbFileA.Text = tableA.TableName;
            cbFileB.Text = tableB.TableName;
            cbFileA.Tag = tableA;
            cbFileB.Tag = tableB;

            CompareTables(tableA, tableB);
        }

        /// <summary>
        /// Builds a project with both sides set to the in-memory table server type, naming each
        /// side after its table. The table, its load event and its result go in ExtraParameters. It
        /// refreshes the schema, pairs the single source and target objects and auto-maps columns.
        /// Only if the user confirms the column dialog is the data compared.
        /// </summary>
        private void CompareTables(FastTable tableA, FastTable tableB)
        {
            HideInfoLabel();

            // Create a new DataCompare project
            DataCompareProject project = new DataCompareProject(ServerType.TableDataCompareView, ServerType.TableDataCompareView);

            ConnectParams cpA = new ConnectParams();
            cpA.ServerType = ServerType.TableDataCompareView;
            cpA.DBAlias = tableA.TableName;
            // A single space is set for CurrentDB on both sides.
            cpA.CurrentDB = " ";
            ConnectParams cpB = new ConnectParams();
            cpB.ServerType = ServerType.TableDataCompareView;
            cpB.DBAlias = tableB.TableName;
            cpB.CurrentDB = " ";

            project.SourceServer.Connection.SetConnectionOptions(cpA);
            project.TargetServer.Connection.SetConnectionOptions(cpB);
            project.SourceServer.ExtraParameters = new object[] { tableA, m_tabALoadedEvent, m_AResult };
            project.TargetServer.ExtraParameters = new object[] { tableB, m_tabBLoadedEvent, m_BResult };

            // Refreshing db /tables/ views from source & target databases
            LinkParameters.UIController.RefreshSchema(project);

            // Create the object pairs we're going to compare
            project.PLFasade.CreateObjectPairs();
            // Retrieve the one object pair from the project
            ObjectWithColumnsPair objPair = project.PLFasade.ObjectPairsList[0];

            // Set the target setup for this object pair
            objPair.Target = project.PLFasade.TargetObjectsList[0];
            // .... and let DataCompare try to match up the object pair column by column
            objPair.AutoMapColumns();

            FormChooseColumns dlgColumn = new FormChooseColumns(objPair, LinkParameters, project);
            dlgColumn.StartPosition = FormStartPosition.Manual;
            // The column dialog is centred on the parent control, so this method needs a parent.
            Point loc = Parent.PointToScreen(Point.Empty);
            dlgColumn.Left = loc.X + (Parent.Width - dlgColumn.Width) / 2;
            dlgColumn.Top = loc.Y + (Parent.Height - dlgColumn.Height) / 2;
            DialogResult res = dlgColumn.ShowDialog();
            dlgColumn.Dispose();

            if (res != DialogResult.OK)
            {
                return;
            }

            // From here on every state change updates the status bar counts.
            LinkParameters.StateChanged += LinkParameters_StateChanged;
            m_dcMain.DataCompareIntf.DoRefreshData(false, false, project);
        }

        /// <summary>
        /// Invoked by the compare control to redo a comparison: it copies the current project,
        /// rebuilds its object pairs, lets the user adjust columns again, and refreshes only on OK.
        /// </summary>
        private void Recompare()
        {
            DataCompareProject project = new DataCompareProject(LinkParameters.Project);
            LinkParameters.UIController.RefreshObjectPairs(LinkParameters, project);
            FormChooseColumns dlgColumn = new FormChooseColumns(project.PLFasade.ObjectPairsList[0], LinkParameters, project);
            DialogResult res = dlgColumn.ShowDialog();
            dlgColumn.Dispose();

            if (res != DialogResult.OK)
            {
                return;
            }

            m_dcMain.DataCompareIntf.DoRefreshData(false, false, project);
        }

        /// <summary>
        /// Shows the counts from the first result in the four status items, or hides them all when
        /// there are no results yet. The index constants follow the order the items were created in
        /// the constructor.
        /// </summary>
        private void LinkParameters_StateChanged(object sender, WizardEventExArgs args)
        {
            const int sourceIndex = 0;
            const int diffIndex = 1;
            const int targetIndex = 2;
            const int identicalIndex = 3;

            if (LinkParameters.Project.ResultsList.Count > 0)
            {
                foreach (var item in StatusBarItems)
                {
                    item.Visibility = BarItemVisibility.Always;
                }
                WizardResults res = LinkParameters.Project.ResultsList[0];
                StatusBarItems[sourceIndex].Caption = res.SourceOnly.ToString();
                StatusBarItems[diffIndex].Caption = res.Different.ToString();
                StatusBarItems[targetIndex].Caption = res.TargetOnly.ToString();
                StatusBarItems[identicalIndex].Caption = res.Equal.ToString();
            }
            else
            {
                foreach (var item in StatusBarItems)
                {
                    item.Visibility = BarItemVisibility.Never;
                }
            }
        }

        private DataCompare.UI.Parameters LinkParameters
        {
            get { return m_dcMain.DataCompareIntf.LinkParameters; }
        }

        /// <summary>
        /// Printing needs both the link parameters and a project, so it is only possible after a
        /// comparison has been set up.
        /// </summary>
        public bool CanPrint { get { return LinkParameters != null && LinkParameters.Project != null; } }

        public void Print(bool showPreview)
        {
            m_dcMain.DataCompareIntf.PrintComparisonData(showPreview);
        }

        /// <summary>
        /// Tints the first (source) column light green and the last (target) column light red
        /// behind the two file pickers.
        /// </summary>
        private void layoutPanelFiles_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (e.Column == 0)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(192, 255, 192)))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
            }
            else if (e.Column == layoutPanelFiles.ColumnCount - 1)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 192, 192)))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
            }
        }

        #region Drag&Drop support

        /// <summary>
        /// Accepts the internal object-list format or files with a copy effect; anything else keeps
        /// the default effect, so the drop is refused.
        /// </summary>
        private void HandleDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("x-application/toad-trl-list") || e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Handles one or two dropped objects or files. Zero items is ignored and more than two
        /// gets a warning. One item goes through the single-table path, and two items are compared
        /// as source and target in drop order.
        /// </summary>
        private void HandleDragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("x-application/toad-trl-list"))
            {
                TrlCollection tables = ((ITrlList)e.Data.GetData("x-application/toad-trl-list")).GetTrls();
                if (tables.Count == 0)
                {
                    return;
                }
                if (tables.Count > 2)
                {
                    ConfirmationForm.Show(SystemIcons.Warning, Global.GetString(typeof(DiffViewer), "You have selected {0} objects while only 1 or 2 objects can be selected for comparison.", tables.Count));
                    return;
                }
                CompareTables(tables[0], tables.Count > 1 ? tables[1] : null);
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (files == null || files.Length == 0)
                {
                    return;
                }
                if (files.Length > 2)
                {
                    ConfirmationForm.Show(SystemIcons.Warning, Global.GetString(typeof(DiffViewer), "You have selected {0} files while only 1 or 2 files can be selected for comparison.", files.Length));
                    return;
                }

                // Either file failing to load ends the drop; LoadFile has already told the user
                // why.
                FastTable tableA = LoadFile(files[0]);
                if (tableA == null)
                {
                    return;
                }

                if (files.Length == 1)
                {
                    AddTable(tableA, files[0]);
                    return;
                }

                FastTable tableB = LoadFile(files[1]);
                if (tableB == null)
                {
                    return;
                }

                CompareTables(tableA, files[0], tableB, files[1]);
            }
        }

        #endregion

        #region File operations

        /// <summary>
        /// Acts only when a list item is actually selected. A recent entry whose file has vanished
        /// clears the slot's Tag, so that side counts as empty again.
        /// </summary>
        private void cbFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBoxEdit cmb = (ComboBoxEdit)sender;
            if (cmb.SelectedIndex < 0)
            {
                return;
            }
            if (File.Exists(cmb.Text))
            {
                OpenFile(cmb);
            }
            else
            {
                cmb.Tag = null;
                ConfirmationForm.Show(SystemIcons.Error, Global.GetString(typeof(DiffViewer), "Can't find file '{0}'.", cmb.Text));
            }
        }

        private void cbFileA_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            SelectFile(cbFileA, e);
        }

        private void cbFileB_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            SelectFile(cbFileB, e);
        }

        /// <summary>
        /// Only the second editor button, the plain one added in InitializeComponent, opens the
        /// file dialog; the first is the normal drop-down. The dialog starts at the current file if
        /// it exists, otherwise at the configured open directory.
        /// </summary>
        private void SelectFile(ComboBoxEdit cmb, ButtonPressedEventArgs e)
        {
            if (e.Button != cmb.Properties.Buttons[1])
            {
                return;
            }

            OpenFileDialog dlg = new OpenFileDialog();
            if (File.Exists(cmb.Text))
            {
                dlg.FileName = cmb.Text;
            }
            else
            {
                dlg.InitialDirectory = Global.Settings.FileOpenDirectory;
            }

            dlg.Filter = Global.GetString(typeof(DiffViewer), "Supported files (*.xsd;*.tef)|*.xsd;*.tef");
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                cmb.Text = dlg.FileName;
                OpenFile(cmb);
            }
        }

        /// <summary>
        /// The slot gets the loaded table, or null if loading failed, and the name is added to the
        /// recent list either way. Once both slots hold tables, the comparison starts straight
        /// away.
        /// </summary>
        private void OpenFile(ComboBoxEdit cmb)
        {
            cmb.Tag = LoadFile(cmb.Text);
            m_recentFiles.Add(cmb.Text);
            RefreshFileComboBoxes();

            if (cbFileA.Tag != null && cbFileB.Tag != null)
            {
                CompareTables((FastTable)cbFileA.Tag, (FastTable)cbFileB.Tag);
            }
        }

        /// <summary>
        /// Chooses the loader by extension, compared in upper case, so ".tef" and ".TEF" both work.
        /// It returns the first table found, named after the file when it has no name of its own;
        /// for example, an unnamed table in orders.xsd becomes "orders". Otherwise it shows an
        /// error and returns null. Any exception is rethrown as an InformationException carrying
        /// the same message.
        /// </summary>
        private static FastTable LoadFile(string fileName)
        {
            try
            {
                string ext = Path.GetExtension(fileName).ToUpper();
                if (ext == ".TEF")
                {
                    string sql, commandTerminator;
                    List<CommandResult> results;
                    ToadEditorFormat.OpenFile(null, null, fileName, out results, out sql, out commandTerminator, null);

                    // A TEF file can hold several command results; only the first whose result is
                    // a FastTable is used.
                    foreach (CommandResult res in results)
                    {
                        var table = res.Result as FastTable;
                        if (table != null)
                        {
                            if (string.IsNullOrEmpty(table.TableName))
                            {
                                table.TableName = Path.GetFileNameWithoutExtension(fileName);
                            }
                            return table;
                        }
                    }

                    ConfirmationForm.Show(SystemIcons.Error, Global.GetString(typeof(DiffViewer), "File '{0}' does not contain any results.", fileName));
                }
                else if (ext == ".XSD")
                {
                    DataSet ds = new DataSet();
                    // DTDs are prohibited and no resolver is set, so the reader does not process
                    // DTDs or resolve external references while loading the file.
                    XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (XmlReader reader = XmlReader.Create(fileName, settings))
                    {
                        ds.ReadXml(reader);
                    }
                    if (ds.Tables.Count > 0)
                    {
                        var conv = new SystemDatatypeConversion();
                        DataTable tbl = ds.Tables[0];
                        // Only the first table of the data set is converted into a FastTable.
                        FastTable ft = conv.CreateTable(tbl.CreateDataReader(), new FastReadOptions());
                        if (string.IsNullOrEmpty(tbl.TableName))
                        {
                            tbl.TableName = Path.GetFileNameWithoutExtension(fileName);
                        }
                        ft.TableName = tbl.TableName;
                        return ft;
                    }

                    ConfirmationForm.Show(SystemIcons.Error, Global.GetString(typeof(DiffViewer), "File '{0}' does not contain tables with data or has unsupported format.", fileName));
                }
                else
                {
                    ConfirmationForm.Show(SystemIcons.Error, Global.GetString(typeof(DiffViewer), "Only TEF or XSD files can be compared in Data Diff Viewer."));
                }
            }
            catch (Exception ex)
            {
                throw new InformationException(SystemIcons.Error, ex.Message, ex);
            }
            return null;
        }

        /// <summary>
        /// Both combos get the same list, rebuilt from scratch each time so they follow the recent
        /// list's current order.
        /// </summary>
        private void RefreshFileComboBoxes()
        {
            object[] fileNames = m_recentFiles.ToArray();
            cbFileA.Properties.Items.Clear();
            cbFileA.Properties.Items.AddRange(fileNames);
            cbFileB.Properties.Items.Clear();
            cbFileB.Properties.Items.AddRange(fileNames);
        }

        #endregion
    }
}
