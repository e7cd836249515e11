namespace Quest.Toad.DataCompareAndSync.Plugin
{
    using System;
    using System.Windows.Forms;

    using Quest.DataCompare.PL;
    using Quest.DataCompare.UI;
    using Quest.DataCompare.UI.OptionPages;
    using Quest.Toad.Help;
    using Quest.Toad.Plugin;
    using Quest.Toad.Settings;

    /// <summary>
    /// Summary description for DataCompareOptionsDB2.
    /// </summary>
    public sealed partial class DataCompareOptionsDB2 : UserControl, IConfigControl, IHelpContext
    {
        private OptionPageDB2 m_optionsDB2;

        public DataCompareOptionsDB2()
        {
            InitializeComponent();

            // Set up user folder in user profile.
            Options.SetUserFolderByApp(Quest.Toad.Plugin.Plugin.ApplicationDataDirectory);

            // The page edits the shared DB2 synchronization settings object directly, so grid
            // changes go into the options instance.
            this.m_optionsDB2 = new OptionPageDB2();
            this.m_optionsDB2.Dock = DockStyle.Fill;
            this.m_optionsDB2.SynchronizeOptions = Options.Instance.SynchSettingsDB2;
            this.Controls.Add(this.m_optionsDB2);

            // Loading runs after the settings object is assigned and the page is added, so the
            // page shows those settings.
            this.m_optionsDB2.OptionsLoad();
        }

        #region IHelpContext Members

        /// <summary>
        /// Invokes context-sensitive help.
        /// </summary>
        public bool InvokeContextHelp()
        {
            return false;
        }

        /// <summary>
        /// Provides the context-sensitive help string for this control.
        /// </summary>
        public string HelpContext()
        {
            return @"Data_Compare\Options\DB2_Script_Options.htm";
        }

        /// <summary>
        /// Provides the help file associated with the control.
        /// </summary>
        public string HelpFile()
        {
            return Options.HelpFileName;
        }
        #endregion

        #region IToadOption Members

        /// <summary>
        /// Gets or sets the caption associated with the Compare and Synchronisation options.
        /// </summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        private string caption;

        #endregion IToadOption Members

        #region IToadConfigControl Members

        /// <summary>
        /// Saves any changed configuration options.
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                // Nothing is saved or announced when the page reports no change, but the shared
                // options are still written at the end of the method.
                if (this.m_optionsDB2.Changed)
                {
                    GeneralUI.OptionsEventArgs oe =
                        new GeneralUI.OptionsEventArgs();
                    oe.UsedBy = GeneralUI.WhoUseIt.OptionShowed;
                    oe.TypeOptions = GeneralUI.OptionsType.DB2Options;

                    if (this.m_optionsDB2.Changed)
                    {
                        this.m_optionsDB2.OptionsSave();
                        // The notification follows the save, so listeners that read the DB2
                        // options see the new values.
                        Options.RaiseOptionsChangedNotify(this, oe);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while saving or notifying rolls back pending option changes before
                // the error is reported.
                Options.Cancel();

                Quest.Toad.Plugin.Plugin.Exception( this, ex );
            }

            // This runs on both the success and the failure path.
            Options.Instance.Save();
        }

        /// <summary>
        /// Provides the tooltip for the specified control.
        /// </summary>
        /// <param name="control">The control to get the tooltip for.</param>
        /// <returns>An empty string; no tooltips are given for this control.</returns>
        public string GetToolTip(Control control)
        {
            return "";
        }
        #endregion IToadConfigControl Members
    }
}
