// Stand-in for the host program that loads the plug-in (its plug-in, settings, help, utility,
// editor format): a plain stand-in so the plug-in's code runs.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Util.Forms;

namespace Quest.Toad.Plugin
{
    using Quest.Toad.Gui.Confirmations;

    public static class Plugin
    {
        public static string ApplicationDataDirectory
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DataCompareAndSync"); }
        }

        public static void Exception(object sender, Exception ex)
        {
            ConfirmationForm.Show(SystemIcons.Error, ex.Message);
        }
    }

    public interface IAssemblyExtension
    {
        object GetIconsType();
        ImageList GetImageList();
    }
}

namespace Quest.Toad.Settings
{
    public interface IConfigControl
    {
        string Caption { get; set; }
        void SaveConfig();
        string GetToolTip(Control control);
    }
}

namespace Quest.Toad.Help
{
    public interface IHelpContext
    {
        bool InvokeContextHelp();
        string HelpContext();
        string HelpFile();
    }
}

namespace Quest.Toad.Util
{
    public class GlobalSettings
    {
        public string FileOpenDirectory { get; set; }
    }

    public static class Global
    {
        public static GlobalSettings Settings { get; } = new GlobalSettings();
        public static List<string> LicensedProviders { get; } = new List<string>();

        private static ImageList s_imageList;

        /// <summary>The host's images, blank placeholders here.</summary>
        public static ImageList ImageList
        {
            get
            {
                if (s_imageList == null)
                {
                    s_imageList = new ImageList();
                    for (int i = 0; i <= 860; i++)
                    {
                        s_imageList.Images.Add(new Bitmap(16, 16));
                    }
                }
                return s_imageList;
            }
        }

        /// <summary>The translated text: the format itself here, filled with the arguments.</summary>
        public static string GetString(Type type, string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }

    /// <summary>The most recently used entries, newest first.</summary>
    public class MRUList
    {
        private readonly List<string> m_items = new List<string>();

        public void Add(string item)
        {
            m_items.Remove(item);
            m_items.Insert(0, item);
        }

        public object[] ToArray()
        {
            return m_items.ToArray();
        }
    }

    public static class GraphicsUtils
    {
        public static void AssignWindowColor(Control control)
        {
            control.BackColor = SystemColors.Window;
            control.ForeColor = SystemColors.WindowText;
        }
    }
}

namespace Quest.Toad.Util.Forms
{
    /// <summary>Holds the help file and topic of each control.</summary>
    public class HelpTopicProvider
    {
        private readonly Dictionary<Control, string[]> m_help = new Dictionary<Control, string[]>();

        public void SetHelpFile(Control control, string file)
        {
            Help(control)[0] = file;
        }

        public void SetHelpTopic(Control control, string topic)
        {
            Help(control)[1] = topic;
        }

        private string[] Help(Control control)
        {
            if (!m_help.TryGetValue(control, out string[] help))
            {
                m_help[control] = help = new string[2];
            }
            return help;
        }
    }
}

namespace Quest.Toad.Controls
{
    public class BaseUserControl : XtraUserControl
    {
        protected HelpTopicProvider helpTopicProvider = new HelpTopicProvider();
    }
}

namespace Quest.Toad.Processing
{
    public interface IBackgroundTaskExtended
    {
        object Sender { get; set; }
        bool DisposeOnFinished { get; }
        string Description { get; }
        bool CanCancel { get; }
        int TotalSteps { get; }
        bool Processing { get; set; }
        int FinishedSteps { get; }
        void Cancel();
        bool CanClicked { get; }
        void TaskClicked();
        bool Visible { get; }
        string FileName { get; }
    }
}

namespace Quest.Toad.Exceptions
{
    public class InformationException : Exception
    {
        public InformationException(Icon icon, string message, Exception inner) : base(message, inner) { Icon = icon; }
        public Icon Icon { get; }
    }
}

namespace Quest.Toad.Gui.Confirmations
{
    /// <summary>The host's message box: an icon, a message and an OK button.</summary>
    public class ConfirmationForm : Form
    {
        private ConfirmationForm(Icon icon, string message)
        {
            var text = new Label { Text = message, AutoSize = true, MaximumSize = new Size(500, 0), Location = new Point(60, 15) };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.Add(new PictureBox { Image = icon.ToBitmap(), Location = new Point(15, 15), Size = icon.Size });
            Controls.Add(text);
            Controls.Add(ok);
            AcceptButton = ok;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(Math.Max(text.PreferredWidth + 80, 250), text.PreferredHeight + 70);
            ok.Location = new Point(ClientSize.Width - ok.Width - 10, ClientSize.Height - ok.Height - 10);
        }

        public static DialogResult Show(Icon icon, string message)
        {
            using (var form = new ConfirmationForm(icon, message))
            {
                return form.ShowDialog();
            }
        }
    }
}

namespace Quest.Toad.Editor
{
    using Quest.FastData;

    public class CommandResult
    {
        public object Result { get; set; }
    }

    /// <summary>
    /// The editor's result file. The stand-in's .tef is a DataSet XML file with its schema; each
    /// table is one result.
    /// </summary>
    public static class ToadEditorFormat
    {
        public static void OpenFile(object editor, object owner, string fileName, out List<CommandResult> results,
            out string sql, out string commandTerminator, object options)
        {
            var dataSet = new DataSet();
            dataSet.ReadXml(fileName, XmlReadMode.ReadSchema);
            results = new List<CommandResult>();
            foreach (DataTable table in dataSet.Tables)
            {
                FastTable result = new SystemDatatypeConversion().CreateTable(table.CreateDataReader(), new FastReadOptions());
                result.TableName = table.TableName;
                results.Add(new CommandResult { Result = result });
            }
            sql = string.Empty;
            commandTerminator = string.Empty;
        }
    }
}
