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
    /// Contains the General DataCompare options.
    /// </summary>
    public sealed partial class DataCompareOptionsGeneral : UserControl, IConfigControl, IHelpContext
    {
        private GeneralPage m_optionsGeneral;
        /// <summary>
        /// Initializes a new instance of the <see cref="DataCompareOptionsGeneral"/> class.
        /// </summary>
        public DataCompareOptionsGeneral()
        {
            // Set up user folder in user profile.
            Options.SetUserFolderByApp(Quest.Toad.Plugin.Plugin.ApplicationDataDirectory);

            this.InitializeComponent();

            // The page is built with arguments that mark it as shown from the options dialog and
            // ask it to refresh, so it loads the current stored values rather than a default set.
            GeneralUI.OptionsEventArgs optionsArgs = new GeneralUI.OptionsEventArgs();
            optionsArgs.UsedBy = GeneralUI.WhoUseIt.OptionShowed;
            optionsArgs.NeedRefresh = true;
            // The page fills the whole control, so this wrapper only hosts it and adds nothing
            // visible of its own.
            this.m_optionsGeneral = new GeneralPage(optionsArgs);
            this.m_optionsGeneral.Dock = DockStyle.Fill;
            this.Controls.Add(this.m_optionsGeneral);

            // Loading runs after the page is added to Controls, so the values land in a page that
            // is already docked and parented.
            this.m_optionsGeneral.OptionsLoad();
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
                if (this.m_optionsGeneral.Changed)
                {
                    // Values are saved before the notification is raised, so listeners that read
                    // the options see the new values.
                    this.m_optionsGeneral.OptionsSave();

                    // Notify general tabs, except general, that general options changed.
                    GeneralUI.OptionsEventArgs oe = new GeneralUI.OptionsEventArgs();
                    oe.UsedBy = GeneralUI.WhoUseIt.OptionShowed;
                    // Listeners use this type to tell which page changed; here it marks the
                    // general options.
                    oe.TypeOptions = GeneralUI.OptionsType.GeneralOptions;

                    Options.RaiseOptionsChangedNotify(this, oe);
                }
            }
            catch (Exception ex)
            {
                // Any failure while saving or notifying rolls back pending option changes before
                // the error is reported, so a half-applied save is not kept.
                Options.Cancel();

                Quest.Toad.Plugin.Plugin.Exception( this, ex );
            }

            // This runs on both the success and the failure path, so the shared options are
            // written even when nothing changed or the save failed.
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
            // The help context for this page is the numeric id 203 given as a string, unlike the
            // Oracle and DB2 pages, which use a help page path.
            return (203).ToString();
        }

        /// <summary>
        /// Provides the help file associated with the control.
        /// </summary>
        /// <returns>The help file associated with the control.</returns>
        public string HelpFile()
        {
            return Options.HelpFileName;
        }
        #endregion
    }
}
