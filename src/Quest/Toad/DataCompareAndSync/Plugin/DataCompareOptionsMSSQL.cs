/*
 * Hosts an OptionPageMSSQL that fills the whole control and edits the MSSQL synchronize settings
 * held by the shared Options.Instance. The constructor points Options at the plugin's data
 * directory, builds the page and loads its values. SaveConfig writes the page back only when it
 * reports a change, notifies option listeners, and then saves the shared options. The help methods
 * return a fixed topic and the shared help file name.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Plugin;
using Quest.Toad.Settings;
using Quest.Toad.Help;
using Quest.DataCompare.UI;
using Quest.DataCompare.UI.OptionPages;
using Quest.DataCompare.UI.GeneralUI;
using Quest.DataCompare.UI.GeneralUI.Base;

namespace Quest.Toad.DataCompareAndSync.Plugin
{
    /// <summary>
    /// Options for data compare tool (SQL server versions)
    /// </summary>
    public sealed class DataCompareOptionsMSSQL : XtraUserControl, IConfigControl, IHelpContext
    {
        #region Fields (2)

        private OptionPageMSSQL m_optionsMSSQL;

        #endregion

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "DataCompareOptionsMSSQL";
            this.ResumeLayout(false);
        }

        public DataCompareOptionsMSSQL()
        {
            this.InitializeComponent();
            // Set before Options.Instance is read on the following lines, so the shared options
            // come from the plugin's application data directory.
            Options.SetUserFolderByApp(Quest.Toad.Plugin.Plugin.ApplicationDataDirectory);

            this.m_optionsMSSQL = new OptionPageMSSQL();
            // The page is handed the MSSQL settings object taken from the shared Options.Instance.
            this.m_optionsMSSQL.SynchronizeOptions = Options.Instance.SynchSettingsMSSQL;
            this.m_optionsMSSQL.Dock = DockStyle.Fill;

            this.Controls.Add(this.m_optionsMSSQL);
            // Runs after the page is docked and added, so the loaded values show in the control.
            this.m_optionsMSSQL.OptionsLoad();
        }

        /// <summary>
        /// Method required by interface, for saving configuration.
        /// Called by options dialog, or in the Overview.
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                if (this.m_optionsMSSQL.Changed)
                {
                    OptionsEventArgs eventArgs = new OptionsEventArgs();
                    eventArgs.UsedBy = WhoUseIt.Environment;
                    eventArgs.TypeOptions = OptionsType.SqlScriptsOPtions;

                    if (this.m_optionsMSSQL.Changed)
                    {
                        this.m_optionsMSSQL.OptionsSave();
                        // Listeners are notified only after OptionsSave returns; if it throws, the
                        // catch below runs and no notification is sent.
                        Options.RaiseOptionsChangedNotify(this, eventArgs);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed save rolls the shared options back with Options.Cancel before the
                // plugin reports the exception.
                Options.Cancel();

                Quest.Toad.Plugin.Plugin.Exception(this, ex);
            }

            // Outside the try, so the shared options are written on every call, whether nothing
            // changed, the save worked or it failed and was cancelled.
            Options.Instance.Save();            
        }

        #region IConfigControl Members

        private string caption;
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }


        #endregion

        #region IToolTipControl Members

        public string GetToolTip(System.Windows.Forms.Control control)
        {
            return "";
        }

        #endregion

        #region IContextHelpControl Members

        public bool InvokeContextHelp()
        {
            return false;
        }

        #region IHelpContext Members

        public string HelpContext()
        {
            // Topic path inside the help file that HelpFile names.
            return @"Data_Compare\Options\SQL_Server_Script_Options.htm";
        }

        #endregion
        #region IHelpFileProvider Members

        public string HelpFile()
        {
            return Options.HelpFileName;
        }

        #endregion

        #endregion

    }
}
