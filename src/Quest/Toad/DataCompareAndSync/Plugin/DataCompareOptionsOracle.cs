namespace Quest.Toad.DataCompareAndSync.Plugin
{
    using System;
    using System.Windows.Forms;
    using Quest.DataCompare.PL;
    using Quest.DataCompare.UI;
    using Quest.DataCompare.UI.OptionPages;
    using Quest.Toad.Help;
    using Quest.Toad.Settings;

    /// <summary>
    /// Contains the Oracle DataCompare and synchronization options.
    /// </summary>
    public sealed partial class DataCompareOptionsOracle : UserControl, IConfigControl, IHelpContext
    {
        private OptionPageOracle  m_optionsOracle;
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="DataCompareOptionsOracle"/> class.
        /// </summary>
        public DataCompareOptionsOracle()
        {
            // Set up user folder in user profile.
            Options.SetUserFolderByApp(Quest.Toad.Plugin.Plugin.ApplicationDataDirectory);
            this.InitializeComponent();

            // The page edits the shared Oracle synchronization settings object, so changes made in
            // the grid go straight into the options instance.
            this.m_optionsOracle = new OptionPageOracle();
            this.m_optionsOracle.SynchronizeOptions = 
                Options.Instance.SynchSettingsOracle;
            this.m_optionsOracle.Dock = DockStyle.Fill;
            this.Controls.Add(this.m_optionsOracle);

            // Loading runs after the settings object is assigned and the page is added, so the
            // page shows those settings.
            this.m_optionsOracle.OptionsLoad();
        }

        #region IConfigControl Members

        /// <summary>
        /// Saves user settings.
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                // Nothing is saved or announced when the page reports no change, but the shared
                // options are still written at the end of the method.
                if (this.m_optionsOracle.Changed)
                {
                    GeneralUI.OptionsEventArgs oe =
                        new GeneralUI.OptionsEventArgs();
                    oe.UsedBy = GeneralUI.WhoUseIt.OptionShowed;
                    oe.TypeOptions = GeneralUI.OptionsType.OracleOptions;

                    if (this.m_optionsOracle.Changed)
                    {
                        this.m_optionsOracle.OptionsSave();
                        // The notification follows the save, so listeners that read the Oracle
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

                Quest.Toad.Plugin.Plugin.Exception( this, ex);
            }

            // This runs on both the success and the failure path, so the shared options are
            // written even when nothing changed.
            Options.Instance.Save();
        }

        /// <summary>
        /// Gets or sets the caption associated with this control.
        /// </summary>
        public string Caption
        {
            get
            {
                return this.caption;
            }
        
            set
            {
                this.caption = value;
            }
        }

        private string caption;

        /// <summary>
        /// Provides the tooltip for the specified control.
        /// </summary>
        /// <param name="control">The control to get the tooltip for.</param>
        /// <returns>An empty string; no tooltips are given for this control.</returns>
        public string GetToolTip(Control control)
        {
            return "";
        }
        #endregion

        #region IHelpContext Members

        /// <summary>
        /// Invokes context sensitive help.
        /// </summary>
        /// <returns>Returns <b>true</b> upon success; otherwise,
        /// <b>false</b>.</returns>
        public bool InvokeContextHelp()
        {
            return false;
        }

        /// <summary>
        /// Provides the context sensitive help string for this control.
        /// </summary>
        /// <returns>The context sensitive help string.</returns>
        public string HelpContext()
        {
            // The help context is a path to a help page inside the help file.
            return @"Data_Compare\Options\Oracle_Script_Options.htm";
        }

        /// <summary>
        /// Provides the help file associated with this control.
        /// </summary>
        /// <returns>The help file associated with this control.</returns>
        public string HelpFile()
        {
            return Options.HelpFileName;
        }
        #endregion
    }
}
