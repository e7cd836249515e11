/*
 * Hosts a property grid page that edits the comparison options and, for each licensed database
 * provider, that provider's synchronization options. The constructor adds one row controller for
 * the compare options and one for each licensed provider, and loads each from Options.Instance.
 * SaveConfig copies the edited values back under the same license checks. Restore defaults on the
 * compare row swaps in newly constructed option objects. The help, caption and grid sizing members
 * return fixed values.
 */
namespace Quest.Toad.DataCompareAndSync.Plugin
{
    using System;
    using System.ComponentModel;

    using Quest.DataCompare.PL;
    using Quest.DataCompare.PL.Enumerators;
    using Quest.DataCompare.UI;
    using Quest.DataCompare.UI.OptionPages;
    using Quest.DataCompare.UI.OptionPages.Controls.PropertyGrid;
    using Quest.DataCompare.UI.OptionPages.GeneralOptions;
    using Quest.Toad.Help;
    using Quest.Toad.Plugin;
    using Quest.Toad.Util;

    /// <summary>
    /// Represents the sync and compare options page.
    /// </summary>
    public sealed partial class SyncAndCompareOptionsPage : BaseGeneralOptionsPage, IHelpContext
    {
        /// <summary>
        /// Each provider controller is assigned only when its provider name is in
        /// Global.LicensedProviders and stays null otherwise. That is why SaveConfig repeats the
        /// same license check before reading it.
        /// </summary>
        private readonly SynchOptionsPropertyGridRowController m_mssqlPropertyGridRowController;
        private readonly SynchOptionsPropertyGridRowController m_oraclePropertyGridRowController;
        private readonly SynchOptionsPropertyGridRowController m_db2PropertyGridRowController;
        private readonly SynchOptionsPropertyGridRowController m_mySqlPropertyGridRowController;
        private readonly SynchOptionsPropertyGridRowController m_sybaseAsePropertyGridRowController;
        private readonly SynchOptionsPropertyGridRowController m_localStoragePropertyGridRowController;

        /// <summary>
        /// Always created, unlike the provider controllers.
        /// </summary>
        private readonly CompareOptionsPropertyGridRowController m_compareOptionsPropertyGridRowController;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncAndCompareOptionsPage"/> class.
        /// </summary>
        public SyncAndCompareOptionsPage()
        {
            // InitializeComponent runs first, before the grid is adjusted and the row controllers
            // are added.
            this.InitializeComponent();

            // Moves the restore-defaults location 5 pixels to the right and keeps its vertical
            // position. For example, (100, 20) becomes (105, 20).
            PropertyGrid.RestoreDefaultsLocation = new System.Drawing.Point(PropertyGrid.RestoreDefaultsLocation.X + 5, PropertyGrid.RestoreDefaultsLocation.Y);

            // Set up user folder in user profile.
            Options.SetUserFolderByApp(Quest.Toad.Plugin.Plugin.ApplicationDataDirectory);

            // Add the compare options.
            this.m_compareOptionsPropertyGridRowController = PropertyGrid.AddRowController<CompareOptionsPropertyGridRowController>();
            // Subscribed before the options are assigned. The handler replaces both compare option
            // objects with new default ones.
            this.m_compareOptionsPropertyGridRowController.RestoreDefaultsClicked += this.m_compareOptionsPropertyGridRowController_RestoreDefaultsClicked;

            // The compare row starts from the stored comparison settings and type comparison
            // settings.
            this.m_compareOptionsPropertyGridRowController.CompareOptions = Options.Instance.CompareSettings;
            this.m_compareOptionsPropertyGridRowController.TypesCompareOptions = Options.Instance.TypesCompareOptions;

            // Add the synchronization options if the provider is licensed.
            if (Global.LicensedProviders.Contains("SqlServer"))
            {
                // The provider key here must be spelled the same as in SaveConfig. That check
                // decides whether this controller exists when its options are read back.
                this.m_mssqlPropertyGridRowController = PropertyGrid.AddRowController<SynchOptionsPropertyGridRowController>();
                this.m_mssqlPropertyGridRowController.Options = Quest.DataCompare.UI.Options.Instance.SynchSettingsMSSQL;
                // Passes the server type to the shared controller type, so this row is tied to the
                // MS SQL provider.
                this.m_mssqlPropertyGridRowController.SetRowParameters(ServerType.MsSql);
            }

            if (Global.LicensedProviders.Contains("Oracle"))
            {
                this.m_oraclePropertyGridRowController = PropertyGrid.AddRowController<SynchOptionsPropertyGridRowController>();
                this.m_oraclePropertyGridRowController.Options = Quest.DataCompare.UI.Options.Instance.SynchSettingsOracle;
                this.m_oraclePropertyGridRowController.SetRowParameters(ServerType.Oracle);
            }

            if (Global.LicensedProviders.Contains("DB2"))
            {
                this.m_db2PropertyGridRowController = PropertyGrid.AddRowController<SynchOptionsPropertyGridRowController>();
                this.m_db2PropertyGridRowController.Options = Quest.DataCompare.UI.Options.Instance.SynchSettingsDB2;
                this.m_db2PropertyGridRowController.SetRowParameters(ServerType.DB2);
            }

            if (Global.LicensedProviders.Contains("MySQL"))
            {
                this.m_mySqlPropertyGridRowController = PropertyGrid.AddRowController<SynchOptionsPropertyGridRowController>();
                this.m_mySqlPropertyGridRowController.Options = Quest.DataCompare.UI.Options.Instance.SynchSettingsMySQL;
                this.m_mySqlPropertyGridRowController.SetRowParameters(ServerType.MySQL);
            }

            // The "Local Storage" key contains a space and must match the key in SaveConfig
            // exactly.
            if (Global.LicensedProviders.Contains("Local Storage"))
            {
                this.m_localStoragePropertyGridRowController = PropertyGrid.AddRowController<SynchOptionsPropertyGridRowController>();
                this.m_localStoragePropertyGridRowController.Options = Quest.DataCompare.UI.Options.Instance.SynchSettingsLocalStorage;
                this.m_localStoragePropertyGridRowController.SetRowParameters(ServerType.LocalStorage);
            }

            if (Global.LicensedProviders.Contains("Sybase"))
            {
                this.m_sybaseAsePropertyGridRowController = PropertyGrid.AddRowController<SynchOptionsPropertyGridRowController>();
                this.m_sybaseAsePropertyGridRowController.Options = Quest.DataCompare.UI.Options.Instance.SynchSettingsSybaseAse;
                this.m_sybaseAsePropertyGridRowController.SetRowParameters(ServerType.Sybase);
            }
        }

        // When the compare options restore defaults is clicked, reset the compare options to their defaults.
        private void m_compareOptionsPropertyGridRowController_RestoreDefaultsClicked(object sender, EventArgs e)
        {
            // Replaces the objects rather than changing them, so every value comes from the
            // default constructors of the two option types. Only the compare controller has a
            // restore-defaults handler on this page.
            this.m_compareOptionsPropertyGridRowController.CompareOptions = new Quest.DataCompare.PL.DataCompareOptions.ComparisionOptions();
            this.m_compareOptionsPropertyGridRowController.TypesCompareOptions = new Quest.DataCompare.PL.CommonThings.CompareTypesOptions();
        }

        /// <summary>
        /// Provides the default property behaviour holder.
        /// </summary>
        protected override PropertyGridBehaviourHolder BehaviourHolder
        {
            // A new holder is created on each read. Its sizes are constants, so nothing is lost
            // between reads.
            get { return new DefaultPropertyGridBehaviourHolder(); }
        }

        /// <summary>
        /// Saves the configuration options selected in the property grid.
        /// </summary>
        public override void SaveConfig()
        {
            // Writes the edited compare objects back to the shared Options instance first, then
            // each licensed provider's synchronization options.
            Quest.DataCompare.UI.Options.Instance.CompareSettings = this.m_compareOptionsPropertyGridRowController.CompareOptions;
            Quest.DataCompare.UI.Options.Instance.TypesCompareOptions = this.m_compareOptionsPropertyGridRowController.TypesCompareOptions;

            // This license check mirrors the constructor's, so the controller has been created
            // before its Options is read.
            if (Global.LicensedProviders.Contains("SqlServer"))
                Quest.DataCompare.UI.Options.Instance.SynchSettingsMSSQL = this.m_mssqlPropertyGridRowController.Options;

            if (Global.LicensedProviders.Contains("Oracle"))
                Quest.DataCompare.UI.Options.Instance.SynchSettingsOracle = this.m_oraclePropertyGridRowController.Options;

            if (Global.LicensedProviders.Contains("DB2"))
                Quest.DataCompare.UI.Options.Instance.SynchSettingsDB2 = this.m_db2PropertyGridRowController.Options;

            if (Global.LicensedProviders.Contains("MySQL"))
                Quest.DataCompare.UI.Options.Instance.SynchSettingsMySQL = this.m_mySqlPropertyGridRowController.Options;

            if (Global.LicensedProviders.Contains("Local Storage"))
                Quest.DataCompare.UI.Options.Instance.SynchSettingsLocalStorage = this.m_localStoragePropertyGridRowController.Options;

            if (Global.LicensedProviders.Contains("Sybase"))
                Quest.DataCompare.UI.Options.Instance.SynchSettingsSybaseAse = this.m_sybaseAsePropertyGridRowController.Options;
        }

        /// <summary>
        /// Gets or sets the caption associated with this control.
        /// </summary>
        public override string Caption
        {
            // The caption is always empty, and assignments to it are ignored.
            get { return string.Empty; }
            set { }
        }

        #region IHelpContext Members

        /// <summary>
        /// Invokes context sensitive help.
        /// </summary>
        /// <returns>Returns <b>true</b> upon success; otherwise,
        /// <b>false</b>.</returns>
        public override bool InvokeContextHelp()
        {
            // Always returns false.
            return false;
        }

        /// <summary>
        /// Provides the context sensitive help string for this control.
        /// </summary>
        /// <returns>The context sensitive help string.</returns>
        public string HelpContext()
        {
            // Returns the help context as the decimal text "200".
            return (200).ToString();
        }

        /// <summary>
        /// Provides the help file associated with the control.
        /// </summary>
        /// <returns>The help file associated with the control.</returns>
        public string HelpFile()
        {
            // Uses the same help file name from Options as the other option controls shown.
            return Options.HelpFileName;
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Only sets font-based auto scaling. All the grid content is added by the constructor
        /// through PropertyGrid.
        /// </summary>
        private void InitializeComponent()
        {
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

        /// <summary>
        /// Fixed grid layout with a panel height of 80 and a row header width of 120. Both setters
        /// ignore assignments, so these values never change.
        /// </summary>
        private sealed class DefaultPropertyGridBehaviourHolder : PropertyGridBehaviourHolder
        {
            public override int PanelHeigth
            {
                get { return 80; }
                set { }
            }

            public override int RowHeaderWidth
            {
                get { return 120; }
                set { }
            }
        }
    }
}
