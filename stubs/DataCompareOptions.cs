// Stand-in for the data compare engine's settings and option pages (the maker's library): the
// settings live in one file in the user folder; the pages edit them as rows of a grid.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Quest.DataCompare.PL.CommonThings;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.UI.GeneralUI;
using Quest.DataCompare.UI.GeneralUI.Base;
using Quest.DataCompare.UI.OptionPages.Controls.PropertyGrid;
using Quest.Toad.Settings;

namespace Quest.DataCompare.UI
{
    public class GeneralSettings
    {
        [Description("Folder for the temporary files of a compare; empty for one in the user folder.")]
        public string TempFolder { get; set; }
    }

    public class Options
    {
        private static Options s_instance;

        public static event EventHandler<OptionsEventArgs> OptionsChanged;

        /// <summary>The folder of the settings file and of the temporary files.</summary>
        public static string UserFolder { get; private set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DataCompare");

        public static string HelpFileName
        {
            get { return "DataCompare.chm"; }
        }

        public static Options Instance
        {
            get { return s_instance ?? (s_instance = Load()); }
        }

        private static string FileName
        {
            get { return Path.Combine(UserFolder, "DataCompareOptions.xml"); }
        }

        public static void SetUserFolderByApp(string folder)
        {
            if (folder != UserFolder)
            {
                UserFolder = folder;
                s_instance = null;
            }
        }

        /// <summary>Drops unsaved changes by loading the settings file again.</summary>
        public static void Cancel()
        {
            s_instance = Load();
        }

        public static void RaiseOptionsChangedNotify(object sender, OptionsEventArgs args)
        {
            OptionsChanged?.Invoke(sender, args);
        }

        private static Options Load()
        {
            if (!File.Exists(FileName))
            {
                return new Options();
            }
            using (Stream stream = File.OpenRead(FileName))
            {
                return (Options)new XmlSerializer(typeof(Options)).Deserialize(stream);
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(UserFolder);
            using (Stream stream = File.Create(FileName))
            {
                new XmlSerializer(typeof(Options)).Serialize(stream, this);
            }
        }

        /// <summary>Copies every settable property value of one settings object onto another.</summary>
        internal static object CopyValues(object from, object to)
        {
            foreach (PropertyInfo property in from.GetType().GetProperties())
            {
                if (property.CanWrite)
                {
                    property.SetValue(to, property.GetValue(from));
                }
            }
            return to;
        }

        public GeneralSettings General { get; set; } = new GeneralSettings();

        [XmlIgnore]
        public string TempFolder
        {
            get
            {
                string folder = string.IsNullOrEmpty(General.TempFolder) ? Path.Combine(UserFolder, "Temp") : General.TempFolder;
                return folder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? folder : folder + Path.DirectorySeparatorChar;
            }
        }

        public SynchOptions SynchSettingsMSSQL { get; set; } = new SynchOptions();
        public SynchOptions SynchSettingsOracle { get; set; } = new SynchOptions();
        public SynchOptions SynchSettingsDB2 { get; set; } = new SynchOptions();
        public SynchOptions SynchSettingsMySQL { get; set; } = new SynchOptions();
        public SynchOptions SynchSettingsLocalStorage { get; set; } = new SynchOptions();
        public SynchOptions SynchSettingsSybaseAse { get; set; } = new SynchOptions();
        public ComparisionOptions CompareSettings { get; set; } = new ComparisionOptions();
        public CompareTypesOptions TypesCompareOptions { get; set; } = new CompareTypesOptions();
    }
}

namespace Quest.DataCompare.UI.GeneralUI.Base
{
    /// <summary>An option page that edits a copy of one settings object until OptionsSave.</summary>
    public abstract class BaseOptionPage : UserControl
    {
        private readonly PropertyGridRowController m_rows;
        private object m_edited;

        protected BaseOptionPage()
        {
            var grid = new OptionsPropertyGridControl { Dock = DockStyle.Fill };
            grid.ValueChanged += (sender, e) => Changed = true;
            m_rows = grid.AddRowController<PropertyGridRowController>();
            Controls.Add(grid);
        }

        public bool Changed { get; private set; }

        protected abstract object StoredOptions { get; }

        public void OptionsLoad()
        {
            m_edited = Options.CopyValues(StoredOptions, Activator.CreateInstance(StoredOptions.GetType()));
            m_rows.Show(m_edited);
            Changed = false;
        }

        public void OptionsSave()
        {
            Options.CopyValues(m_edited, StoredOptions);
            Changed = false;
        }
    }
}

namespace Quest.DataCompare.UI.OptionPages
{
    public class SynchOptionPage : BaseOptionPage
    {
        public SynchOptions SynchronizeOptions { get; set; }

        protected override object StoredOptions
        {
            get { return SynchronizeOptions; }
        }
    }

    public class OptionPageDB2 : SynchOptionPage { }
    public class OptionPageOracle : SynchOptionPage { }
    public class OptionPageMSSQL : SynchOptionPage { }

    public class GeneralPage : BaseOptionPage
    {
        public GeneralPage(OptionsEventArgs args) { }

        protected override object StoredOptions
        {
            get { return Options.Instance.General; }
        }
    }
}

namespace Quest.DataCompare.UI.OptionPages.Controls.PropertyGrid
{
    public class PropertyGridBehaviourHolder
    {
        public virtual int PanelHeigth { get; set; } = 30;
        public virtual int RowHeaderWidth { get; set; } = 150;
    }

    /// <summary>Gives the grid the rows of its objects' properties.</summary>
    public class PropertyGridRowController
    {
        internal OptionsPropertyGridControl Grid;
        internal string Prefix = string.Empty;
        internal object[] Targets = new object[0];

        public event EventHandler RestoreDefaultsClicked;

        internal void RaiseRestoreDefaults()
        {
            RestoreDefaultsClicked?.Invoke(this, EventArgs.Empty);
        }

        internal void Show(params object[] targets)
        {
            Targets = targets;
            Grid.RefreshRows();
        }
    }

    public class CompareOptionsPropertyGridRowController : PropertyGridRowController
    {
        private ComparisionOptions m_compareOptions;
        private CompareTypesOptions m_typesCompareOptions;

        public ComparisionOptions CompareOptions
        {
            get { return m_compareOptions; }
            set { m_compareOptions = value; Show(m_compareOptions, m_typesCompareOptions); }
        }

        public CompareTypesOptions TypesCompareOptions
        {
            get { return m_typesCompareOptions; }
            set { m_typesCompareOptions = value; Show(m_compareOptions, m_typesCompareOptions); }
        }
    }

    public class SynchOptionsPropertyGridRowController : PropertyGridRowController
    {
        private SynchOptions m_options;

        public SynchOptions Options
        {
            get { return m_options; }
            set { m_options = value; Show(m_options); }
        }

        /// <summary>Labels the rows with the server type whose sync settings they are.</summary>
        public void SetRowParameters(ServerType serverType)
        {
            Prefix = serverType + ": ";
            Show(m_options);
        }
    }

    /// <summary>One row per property of the controllers' objects: its name and its value.</summary>
    public class OptionsPropertyGridControl : UserControl
    {
        private readonly DataGridView m_grid = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, RowHeadersWidth = 250
        };
        private readonly Panel m_panel = new Panel { Dock = DockStyle.Bottom, Visible = false };
        private readonly LinkLabel m_restoreDefaults = new LinkLabel { Text = "Restore defaults", AutoSize = true, Location = new Point(3, 3) };
        private readonly List<PropertyGridRowController> m_controllers = new List<PropertyGridRowController>();
        private bool m_filling;

        public OptionsPropertyGridControl()
        {
            m_grid.Columns.Add("Value", "Value");
            m_grid.CellValueChanged += Grid_CellValueChanged;
            m_restoreDefaults.LinkClicked += (sender, e) => m_controllers.ForEach(c => c.RaiseRestoreDefaults());
            m_panel.Controls.Add(m_restoreDefaults);
            Controls.Add(m_grid);
            Controls.Add(m_panel);
        }

        internal event EventHandler ValueChanged;

        public Point RestoreDefaultsLocation
        {
            get { return m_restoreDefaults.Location; }
            set { m_restoreDefaults.Location = value; }
        }

        public T AddRowController<T>() where T : PropertyGridRowController, new()
        {
            T controller = new T { Grid = this };
            m_controllers.Add(controller);
            return controller;
        }

        internal void ApplyBehaviour(PropertyGridBehaviourHolder holder)
        {
            m_panel.Height = holder.PanelHeigth;
            m_panel.Visible = true;
            m_grid.RowHeadersWidth = holder.RowHeaderWidth;
        }

        internal void RefreshRows()
        {
            m_filling = true;
            m_grid.Rows.Clear();
            foreach (PropertyGridRowController controller in m_controllers)
            {
                foreach (object target in controller.Targets)
                {
                    if (target == null)
                    {
                        continue;
                    }
                    foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(target))
                    {
                        if (property.IsBrowsable && !property.IsReadOnly)
                        {
                            AddRow(controller.Prefix + property.DisplayName, target, property);
                        }
                    }
                }
            }
            m_filling = false;
        }

        private void AddRow(string name, object target, PropertyDescriptor property)
        {
            TypeConverter converter = property.Converter;
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            if (converter.GetStandardValuesSupported())
            {
                var combo = new DataGridViewComboBoxCell();
                foreach (object value in converter.GetStandardValues())
                {
                    combo.Items.Add(converter.ConvertToString(value));
                }
                cell = combo;
            }
            cell.Value = converter.ConvertToString(property.GetValue(target));
            cell.ToolTipText = property.Description;
            var row = new DataGridViewRow { Tag = (target, property) };
            row.HeaderCell.Value = name;
            row.Cells.Add(cell);
            m_grid.Rows.Add(row);
        }

        /// <summary>Writes an edited value into its object; a value that does not convert is undone.</summary>
        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (m_filling || e.RowIndex < 0)
            {
                return;
            }
            DataGridViewCell cell = m_grid.Rows[e.RowIndex].Cells[0];
            var (target, property) = ((object, PropertyDescriptor))m_grid.Rows[e.RowIndex].Tag;
            object value;
            try
            {
                value = property.Converter.ConvertFromString((string)cell.Value);
            }
            catch (Exception)
            {
                m_filling = true;
                cell.Value = property.Converter.ConvertToString(property.GetValue(target));
                m_filling = false;
                return;
            }
            property.SetValue(target, value);
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Quest.DataCompare.UI.OptionPages.GeneralOptions
{
    public abstract class BaseGeneralOptionsPage : UserControl, IConfigControl
    {
        protected BaseGeneralOptionsPage()
        {
            PropertyGrid.Dock = DockStyle.Fill;
            PropertyGrid.ApplyBehaviour(BehaviourHolder);
            Controls.Add(PropertyGrid);
        }

        protected OptionsPropertyGridControl PropertyGrid { get; } = new OptionsPropertyGridControl();

        protected abstract PropertyGridBehaviourHolder BehaviourHolder { get; }

        public virtual string Caption { get; set; }

        public virtual void SaveConfig()
        {
        }

        public virtual bool InvokeContextHelp()
        {
            return false;
        }

        public string GetToolTip(Control control)
        {
            return string.Empty;
        }
    }
}
